/*
 * Defines the compact player summary that Gamer.RefreshDisplayOnline fills, plus TempData, a
 * runtime object attached to it, and SocialGamer, a reference that holds only an ID and a name.
 */
using System;
using System.Collections.Generic;

using DrasaNia;
using DrasaNia.Framework;

using ProtoBuf;

namespace CYMEZO.Game
{
    // 玩家展示信息
    [ProtoContract]
    public class GamerDisplay
    {
        // 唯一ID
        [ProtoMember(1)]
        public Guid GamerID;
        // 玩家昵称
        [ProtoMember(2)]
        public string GamerName;
        // 玩家账户
        [ProtoMember(3)]
        public string Username;
        // 性别（希望性别会影响一些活动奖励）
        [ProtoMember(4)]
        public Gender Gender;
        // 等级
        [ProtoMember(5)]
        public int Level;
        // VIP等级
        [ProtoMember(6)]
        public int VIPLevel;
        // 家族（未实现）
        [ProtoMember(7)]
        public string GuildName;
        // 战斗力（未实现）
        [ProtoMember(8)]
        public int Fighting;
        // 头像信息
        [ProtoMember(9)]
        public string Avatar;
        // 是否月卡会员
        [ProtoMember(10)]
        public bool IsMonthVIP;
        // 上次登录
        [ProtoMember(11)]
        public DateTime LastLoginDate;
        // 缓存信息
        public TempData TempData = new TempData();
        // 显示内容
        [ProtoMember(12)]
        public List<int> DisplayValueList = new List<int>();
        // 唯一登录ID（有备用）
        [ProtoMember(13)]
        public string UniqueCode;
        // 玩家账户充值RMB数
        [ProtoMember(14)]
        public int ChargedRMB;
        // 玩家账户消费RMB数
        [ProtoMember(15)]
        public int UsedRMB;
    }

    /// <summary>
    /// Not a protobuf contract, and the TempData field on GamerDisplay has no tag, so the mute, ban
    /// and disconnect data here are never serialized with the display and start empty whenever a
    /// display is created.
    /// </summary>
    public class TempData
    {
        // 当前随机ID（防止刷ID，引导步骤用）
        public string RandomID;
        // 上次断线时间
        public DateTime LastDisconnectTime;
        // 屏蔽
        public DateTime BanUntilTime;
        // 是否被禁言
        public bool HasMuted;
    }

    // 社交玩家（组队功能等）
    [ProtoContract]
    public class SocialGamer
	{
        /// <summary>
        /// Only identity is kept; anything else about the player has to be looked up by GamerID.
        /// </summary>
        [ProtoMember(1)]
        public Guid GamerID;
        [ProtoMember(2)]
        public string GamerName;
	}
}
