/*
 * Serializable animation entry whose ProtoMember numbers are its wire tags. animName may join
 * several clip names with ';'.
 */
namespace model.hero
{
	using ProtoBuf;

	[ProtoContract]
	public class HeroAnimInfo
	{
		[ProtoMember(1)]
		public string animName;
		[ProtoMember(2)]
		public string fxName;
		[ProtoMember(3)]
		public int totalTurn;
		[ProtoMember(4)]
		public int attackTurn;
		[ProtoMember(5)]
		public int KeyTurn;
		[ProtoMember(6)]
		public HeroAnimPlayerType playerId;
	}
}
