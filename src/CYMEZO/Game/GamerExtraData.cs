/*
 * Holds assorted per-player state: anti-addiction status, sign-in streaks, mail, shops, gacha and
 * daily counters.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// Tags are not in declaration order (3 follows 6, and 8 follows 11); the numbers identify each
    /// field in stored data, so moving declarations does not change the encoding but renumbering
    /// does. LastRenewMailTime defaults to construction time.
    /// </summary>
    [ProtoContract]
    public class GamerExtraData
    {
        // 防沉迷验证状态（系统需要）
        [ProtoMember(1)]
        public AddicateValidationStatus AddicatedValidationStatus;
        // 更新时间
        [ProtoMember(2)]
        public DateTime LastRenewMailTime = DateTime.Now;
        // 签到（跨年）
        [ProtoMember(4)]
        public int LastSignDay;
        // 签到（连续签到天数）
        [ProtoMember(5)]
        public int ContinueSignDay;
        // 签到（连续签到超时刷新）
        [ProtoMember(6)]
        public int DailySignRewardTimes;
        // 邮件
        [ProtoMember(3)]
        public List<MailRecord> MailList = new List<MailRecord>();
        // 商店
        [ProtoMember(7)]
        public List<Shop> ShopList = new List<Shop>();
        // 每日购买金钱次数
        [ProtoMember(9)]
        public int DailyBuyMoneyTimes;
        // 记忆引导步骤
        [ProtoMember(10)]
        public int LastGuideStep;
        // 更改名称的次数
        [ProtoMember(11)]
        public int ModifyNameTimes;
        // 抽取
        [ProtoMember(8)]
        public List<Gacha> GachaList = new List<Gacha>();
        // 每日聊天次数统计
        [ProtoMember(12)]
        public int DailyChatTimes;
    }
}
