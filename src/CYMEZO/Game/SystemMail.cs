/*
 * Describes one system mail held in memory and stored through protobuf: ID, type, title, content,
 * reward, creation time and a global flag. Filter has no ProtoMember, so it exists only on the
 * live object and is null after deserialization.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 系统邮件(缓存在内存中)
    /// </summary>
    [ProtoContract]
    public class SystemMail
    {
        #region Example 1

        // Properties (1) 

        /// <summary>
        /// 邮件唯一编号
        /// </summary>
        [ProtoMember(1)]
        public Guid MailID
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件类型
        /// </summary>
        [ProtoMember(2)]
        public MailType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件标题
        /// </summary>
        [ProtoMember(3)]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件内容
        /// </summary>
        [ProtoMember(4)]
        public string Content
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件奖励
        /// </summary>
        [ProtoMember(5)]
        public Reward Reward
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件创建时间
        /// </summary>
        [ProtoMember(6)]
        public DateTime CreatedTime
        {
            // CreatedTime has no initializer, so an unset value is DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        /// 邮件会发送到所有玩家那里
        /// </summary>
        [ProtoMember(7)]
        public bool IsGlobal
        {
            get;
            set;
        }

        /// <summary>
        /// 邮件不进行发送
        /// </summary>
        public GamerFilter Filter
        {
            // Not persisted; any filter set here is lost when the mail is serialized and read
            // back.
            get;
            set;
        }

        #endregion Example 1
    }
}
