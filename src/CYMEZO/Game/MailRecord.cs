/*
 * Tracks one gamer's state for a mail: read, deleted and rewarded flags, the attached Reward and
 * the last update time. HasExpired decides when the record has aged out.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 玩家邮件信息
    /// </summary>
    [ProtoContract]
    public class MailRecord
    {
        #region Properties (5)

        /// <summary>
        /// 邮件ID
        /// </summary>
        [ProtoMember(1)]
        public Guid MailID;

        /// <summary>
        /// 是否已经阅读
        /// </summary>
        [ProtoMember(2)]
        public bool HasRead;

        /// <summary>
        /// 是否已经删除
        /// </summary>
        [ProtoMember(3)]
        public bool HasDeleted;

        /// <summary>
        /// 是否已经领取奖励
        /// </summary>
        [ProtoMember(4)]
        public bool HasRewarded;

        /// <summary>
        /// 附件奖励
        /// </summary>
        [ProtoMember(5)]
        public Reward Reward;

        /// <summary>
        /// 最后更新时间
        /// </summary>
        [ProtoMember(6)]
        public DateTime LastUpdateTime;

        #endregion Properties

        #region Methods (1)

        public bool HasExpired
        {
            get
            {
                // Only read mail expires, seven days after LastUpdateTime. A read mail last
                // updated on day 1 at 12:00 expires after day 8 at 12:00; unread mail never
                // expires here.
                return HasRead && LastUpdateTime.AddDays(7) < DateTime.Now;
            }
        }

        #endregion Methods
    }
}
