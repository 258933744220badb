/*
 * Stores each player's arena state and turns it into ranking rows. ArenaGamerData holds the rank,
 * streak and win counters, the challenge history and a BattleGamer snapshot. ToDisplay joins that
 * snapshot's identity and fighting data with the record's own Rank and PreviousRank to build an
 * ArenaGamerDisplay. ArenaChallengeHistory is one stored report entry, and ArenaOpponent pairs an
 * index with a target GamerID. ArenaGamerData declares tag 7 third, but protobuf tags, not
 * declaration order, identify fields in stored data.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    // 竞技场玩家序列化：没有Gamer是因为序列化是要全部玩家信息，而竞技场战斗只需要BattleGamer信息，
    // 而且为了修改方便，所以保存一份额外信息在这个类中
    [ProtoContract]
    public class ArenaGamerData
    {
        // 排名
        [ProtoMember(1)]
        public int Rank;
        // 玩家ID
        [ProtoMember(2)]
        public Guid GamerID;
        // 战报
        [ProtoMember(3)]
        public List<ArenaChallengeHistory> HistoryList = new List<ArenaChallengeHistory>();
        // 玩家信息
        [ProtoMember(7)]
        public BattleGamer BattleGamer;
        // 当前连胜次数
        [ProtoMember(4)]
        public int WinStreak;
        // 上次排名
        [ProtoMember(5)]
        public int PreviousRank;
        // 累计胜利次数
        [ProtoMember(6)]
        public int TotalWin;

        /// <summary>
        /// The parameterless constructor does nothing; HistoryList is already created by its field
        /// initializer.
        /// </summary>
        public ArenaGamerData()
        {
        }

        // 转化为排名信息
        public ArenaGamerDisplay ToDisplay()
        {
            // Without a snapshot there is no name, level or avatar to show, so the method returns
            // null, and callers building a ranking list must skip null results.
            if (BattleGamer == null)
            {
                return null;
            }

            // Name, level, avatar, fighting power and heroes come from BattleGamer, while Rank and
            // PreviousRank come from this record, so an old snapshot shows old stats next to the
            // current rank.
            return new ArenaGamerDisplay()
            {
                GamerID = BattleGamer.GamerID,
                Name = BattleGamer.Name,
                Level = BattleGamer.Level,
                Avatar = BattleGamer.Avatar,
                Fighting = BattleGamer.Fighting,
                Rank = Rank,
                PreviousRank = PreviousRank,
                BattleHeroList = BattleGamer.SimpleHeroInfoList
            };
        }
    }

    // 战报
    [ProtoContract]
    public class ArenaChallengeHistory
    {
        // 目标的ID
        [ProtoMember(1)]
        public Guid TargetID;
        // 目标的名称
        [ProtoMember(2)]
        public string Name;
        // 是否挑战假人
        [ProtoMember(3)]
        public bool IsChallenge;
        // 目标的排名
        [ProtoMember(4)]
        public int Rank;
        // 判定胜利
        [ProtoMember(5)]
        public bool HasWin;
        // 时间
        [ProtoMember(6)]
        public DateTime Date;
        // 头像
        [ProtoMember(7)]
        public string Avatar;
    }

    // 竞技场排行榜
    [ProtoContract]
    public class ArenaGamerDisplay
    {
        // 玩家ID
        [ProtoMember(1)]
        public Guid GamerID;
        // 名字
        [ProtoMember(2)]
        public string Name;
        // 等级
        [ProtoMember(3)]
        public int Level;
        // 头像
        [ProtoMember(4)]
        public string Avatar;
        // 排名
        [ProtoMember(5)]
        public int Rank;
        // 战斗力
        [ProtoMember(6)]
        public int Fighting;
        // 上次排名
        [ProtoMember(7)]
        public int PreviousRank;
        // 英雄信息
        [ProtoMember(8)]
        public List<BattleHeroInfo> BattleHeroList = new List<BattleHeroInfo>();
    }

    // 竞技场对手表
    [ProtoContract]
    public class ArenaOpponent
    {
        // 序号
        [ProtoMember(1)]
        public int Index;
        // 目标的ID
        [ProtoMember(2)]
        public Guid TargetID;
    }
}
