/*
 * Protobuf contract for a language pack: global tag texts, per-source translations and a renew
 * time; GlobalTranslationTable has no ProtoMember, so protobuf does not write it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DrasaNia.Framework
{
	[ProtoContract]
    public class LanguagePack
    {
        public LanguagePack()
        {
            
        }

        [ProtoMember(1)]
        public List<TagText> GlobalTextList = new List<TagText>();

		[ProtoMember(2)]
        public Dictionary<string, List<Translation>> SourceTranslationTable = new Dictionary<string, List<Translation>>();

        public Dictionary<string, string> GlobalTranslationTable = new Dictionary<string, string>();
		
		[ProtoMember(3)]
		public DateTime RenewTime;
    }
}
