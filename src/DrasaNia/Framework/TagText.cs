/*
 * A tag and its text: a protobuf contract with a "Tag^Text" string form for source tables and an
 * anonymous object for JSON.
 */
using UnityEngine;
using System.Text;
using ProtoBuf;

namespace DrasaNia.Framework
{
    [ProtoContract]
	public class TagText : IJSON, ISourceEntity
    {
		public TagText()
        {
            
        }
        
        [ProtoMember(1)]
        public string Tag { get; set; }

        [ProtoMember(2)]
        public string Text { get; set; }

        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            // For example, Tag "hp" with Text "Health" becomes "hp^Health".
            sb.Append(this.Tag).Append(@"^");
            sb.Append(this.Text);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            // Only the first two pieces are used, and a missing piece becomes an empty string.
            string[] str = StringHelper.SplitTrim(data, @"^");

            this.Tag = LinqHelper.GetString(str, 0, string.Empty);
            this.Text = LinqHelper.GetString(str, 1, string.Empty);
        }

        public object ToJSON()
        {
            return new
                {
                	Tag, Text
                };
        }
        
	}
} 
