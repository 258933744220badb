#region

using System;
using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 玩家筛选
    /// </summary>
    [ProtoContract]
    public class GamerFilter
    {
        /// <summary>
        /// 最低等级
        /// </summary>
        [ProtoMember(1)]
        public int MinLevel { get; set; }

        /// <summary>
        /// 最大等级
        /// </summary>
        [ProtoMember(2)]
        public int MaxLevel { get; set; }

        /// <summary>
        /// 最低VIP等级
        /// </summary>
        [ProtoMember(3)]
        public int MinVIPLevel { get; set; }

        /// <summary>
        /// 最大VIP等级
        /// </summary>
        [ProtoMember(4)]
        public int MaxVIPLevel { get; set; }

        /// <summary>
        /// 最后登录(开始)时间
        /// </summary>
        [ProtoMember(5)]
        public DateTime LoginTimeStart { get; set; }

        /// <summary>
        /// 最后登录(结尾)时间
        /// </summary>
        [ProtoMember(6)]
        public DateTime LoginTimeEnd { get; set; }

        /// <summary>
        /// 玩家账号
        /// </summary>
        [ProtoMember(7)]
        public string Username { get; set; }

        /// <summary>
        /// 玩家ID
        /// </summary>
        [ProtoMember(8)]
        public string GamerID { get; set; }

        /// <summary>
        /// 玩家名称
        /// </summary>
        [ProtoMember(9)]
        public string GamerName { get; set; }

        /// <summary>
        /// 玩家代号
        /// </summary>
        [ProtoMember(10)] 
        public string GamerCode { get; set; }

        /// <summary>
        /// 是否精确匹配（仅对于NM检索有效）
        /// </summary>
        [ProtoMember(11)] 
        public bool IsExact { get; set; }
    }
}
