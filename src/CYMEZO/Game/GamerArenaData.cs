/*
 * Tracks a player's daily arena counters, current opponents and win and loss tally.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class GamerArenaData
    {
        // 剩余挑战次数
        [ProtoMember(1)]
        public int DailyChallengeTimes;
        // 剩余挑战时间
        [ProtoMember(2)]
        public DateTime NextChallengeTime;
        // 累计已购买次数
        [ProtoMember(3)]
        public int DailyBuyTimes;
        // 对手列表
        [ProtoMember(4)]
        public List<ArenaOpponent> OpponentList = new List<ArenaOpponent>();
        // 胜利次数
        [ProtoMember(5)]
        public int Win;
        // 失败次数
        [ProtoMember(6)]
        public int Lose;

        // 挑战次数需要刷新
        public bool HasFinished
        {
            get
            {
                // Either limit alone is enough: reaching GlobalVar.MaxArenaWinTimes wins finishes
                // the run even with no losses, and because the comparisons use >=, landing exactly
                // on a limit counts.
                if (Win >= GlobalVar.MaxArenaWinTimes || Lose >= GlobalVar.MaxArenaLoseTimes)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
