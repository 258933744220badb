/*
 * Holds a player's tower run: the tower, difficulty, floor, opponents, per-hero state, energy and
 * reset count.
 */
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// HasInit is derived from TowerID, so setting TowerID to any positive value is what marks the
    /// run as started.
    /// </summary>
    [ProtoContract]
    public class GamerTowerData
    {
        // 是否已经初始化过了（用于判断刷新状态）
        public bool HasInit { get { return TowerID > 0; } }
        // 通天塔ID
        [ProtoMember(1)]
        public int TowerID;
        // 难度等级
        [ProtoMember(2)]
        public TowerDifficulty Difficulty;
        // 层（0为初始阶段，有获取的重生石之后才会往上走）
        [ProtoMember(3)]
        public int CurrentFloor;
        // 对手信息
        [ProtoMember(4)]
        public List<BattleGamer> BattleGamerList = new List<BattleGamer>();
        // 攻击阶段每个英雄信息记录：包括血量，复活次数（进度情况）
        [ProtoMember(5)]
        public List<TowerHero> BattleHeroList = new List<TowerHero>();
        // 能量
        [ProtoMember(6)]
        public int Energy;
        // 当前奖励层（用于防止被人刷奖励）
        [ProtoMember(7)]
        public int CurrentRewardFloor;
        // 重置次数
        [ProtoMember(8)]
        public int DailyResetTimes;

        // 数据缓存
        private TowerSource _data;
        public TowerSource Data
        {
            get
            {
                // Loads the tower source once, using TowerID as it is at that moment, and keeps
                // it; a later change to TowerID does not reload it, and a null result is tried
                // again on the next read.
                if (_data == null)
                {
                    _data = SourceCache<TowerSource>.GetSource(TowerID);
                }
                return _data;
            }
        }
    }
}
