/*
 * Pairs a HeroID with its compendium WikiStatus as a protobuf record.
 */
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 英雄图鉴
    /// </summary>
    [ProtoContract]
    public class HeroWiki
    {
        #region Properties (2)

        [ProtoMember(1)]
        public int HeroID;

        [ProtoMember(2)]
        public WikiStatus Status;

        #endregion Properties
    }
}
