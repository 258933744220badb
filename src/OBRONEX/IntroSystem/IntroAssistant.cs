/*
 * Saved intro progress: the ids of passed flows and the user they belong to.
 */
using System.Collections.Generic;

namespace OBRONEX.IntroSystem
{
    [ProtoBuf.ProtoContract]
	public class IntroAssistant
	{
		[ProtoBuf.ProtoMember(1)]
		public List<int> stepsPassed = new List<int>();
		
		[ProtoBuf.ProtoMember(2)]
        public string   userID;
	}
}
