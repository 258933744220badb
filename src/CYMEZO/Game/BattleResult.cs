/*
 * Carries what a battle reports back: status, stars, revives, energy, combo skill records and the
 * final state of tower heroes and battle heroes, keyed by BattleID.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// Tag 10 is declared before tag 9; tags, not declaration order, identify fields in stored
    /// data.
    /// </summary>
    [ProtoContract]
    public class BattleResult
    {
        // 唯一ID（需要和本地缓存的BattleInfo保持一致）
        [ProtoMember(1)]
        public Guid BattleID;
        // 战斗任务状态（需要战斗服务器回传来判定，成功状态则比较客户端和玩家端判定是否一致）
        [ProtoMember(2)]
        public BattleResultStatus ResultStatus;
        // 英雄图鉴清单（新发现的会给予奖励）
        [ProtoMember(3)]
        public List<int> HeroWikiList = new List<int>();
        // 剩余复活次数
        [ProtoMember(4)]
        public int ReviveTimes;
        // 星阶
        [ProtoMember(5)]
        public int StarLevel;
        // 手动复活消耗RMB次数
        [ProtoMember(6)]
        public int RMBReviveTimes;
        // 达成的合体技能记录清单
        [ProtoMember(7)]
        public List<BattleComboSkillRecord> ComboSkillRecordList = new List<BattleComboSkillRecord>();
        // 通天塔英雄信息
        [ProtoMember(8)]
        public List<TowerHero> TowerHeroList = new List<TowerHero>();
        // 剩余能量
        [ProtoMember(10)]
        public int Energy;
        // 英雄信息（同BattleInfo，包含装备，阶级，技能，血量等信息）
        [ProtoMember(9)]
        public List<BattleHeroInfo> HeroInfoList = new List<BattleHeroInfo>();

        /// <summary>
        /// Only BattleResultStatus.Win counts as a win; every other status reads as not won.
        /// </summary>
        public bool HasWin { get { return ResultStatus == BattleResultStatus.Win; } }
    }
    
    /// <summary>
    /// Each record holds one combo skill and how many times it was triggered.
    /// </summary>
    [ProtoContract]
    public class BattleComboSkillRecord
    {
        // 合体技ID
        [ProtoMember(1)]
        public int ComboSkillID;
        // 触发次数（达标刷新信息，一定触发的话只保存1次）
        [ProtoMember(2)]
        public int ComboSkillTimes;
    }
}
