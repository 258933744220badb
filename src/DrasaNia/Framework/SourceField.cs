/*
 * Property attribute giving a source column its Order, Title and Note, and the SerializeType and
 * Type that SerializeSource uses to encode it.
 */
using System;

namespace DrasaNia.Framework
{
	[AttributeUsage(AttributeTargets.Property)]
	public class SourceField : System.Attribute
	{
	    public SourceField()
	    {
	        
	    }

		public int Order;

        public string Title;
        public string Note;
        public SerializeType SerializeType;
        public Type Type;
    }
}
