/*
 * Protobuf contract holding one source's name and its translated tag texts; the constructor sets
 * TextList, so a new instance starts with an empty, non-null list.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

namespace DrasaNia.Framework
{
	[ProtoContract]
    public class Translation : ILanguage
    {
        public Translation()
        {
            TextList = new List<TagText>();
        }

        [ProtoMember(1)]
		public int SourceID { get; set; }

        [ProtoMember(2)]
		public string Name { get; set; }

        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

    }
}
