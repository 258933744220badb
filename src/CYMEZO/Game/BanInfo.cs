/*
 * Holds one serialized ban or mute entry for a gamer, with an end time and a reason. IsRemovable
 * reports when the entry no longer applies.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class BanInfo
    {
        #region Properties (4)

        [ProtoMember(1)]
        public Guid GamerID;

        /// <summary>
        /// 封禁时间
        /// </summary>
        [ProtoMember(2)]
        public DateTime BanUntilTime = DateTime.Now;

        /// <summary>
        /// 封禁或限制原因
        /// </summary>
        [ProtoMember(3)]
        public string Reason;

        /// <summary>
        /// 玩家被禁言
        /// </summary>
        [ProtoMember(4)]
        public bool IsMuted;

        #endregion Properties

        #region Properties (1)

        /// <summary>
        /// 该封禁信息已经失效
        /// </summary>
        public bool IsRemovable
        {
            get
            {
                // A muted entry is never removable, whatever its time. Otherwise it lapses once
                // BanUntilTime is now or earlier: a ban until 10:00 checked at 10:00 returns true.
                return IsMuted == false && BanUntilTime <= DateTime.Now;
            }
        }

        #endregion Properties
    }
}
