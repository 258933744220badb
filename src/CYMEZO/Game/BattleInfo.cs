/*
 * Describes a battle to be fought. BattleInfo names the scene and battle type and lists the
 * participating groups, each with its heroes and their placement, equipment, skills and optional
 * HP. It also carries limit and reward values, the drop list and BattleInfoVar extras such as
 * tower hero HP records.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// ExpireTime defaults to one day after the object is constructed, so an instance made at 09:30
    /// expires at 09:30 the next day; a deserialized instance takes the stored value when one is
    /// present.
    /// </summary>
    [ProtoContract]
    public class BattleInfo
    {
        // 唯一ID
        [ProtoMember(1)]
        public Guid UniqueID;
        // 场景ID
        [ProtoMember(2)]
        public int BattleID;
        // 战斗类型
        [ProtoMember(3)]
        public BattleType Type;
        // 战斗信息变量
        [ProtoMember(4)]
        public BattleInfoVar Var = new BattleInfoVar();
        // 战斗限制和奖励的值清单
        [ProtoMember(5)]
        public List<GameValue> ValueList = new List<GameValue>();
        // 战斗奖励清单
        [ProtoMember(6)]
        public List<Item> DropList = new List<Item>();
        // 参与战斗的玩家和小怪分组清单
        [ProtoMember(7)]
        public List<BattleGroupInfo> GroupList = new List<BattleGroupInfo>();
        // 过期时间
        [ProtoMember(8)]
        public DateTime ExpireTime = DateTime.Now.AddDays(1);
    }

    /// <summary>
    /// One entry per player or mob group; entries with the same Group value are on the same side.
    /// </summary>
    [ProtoContract]
    public class BattleGroupInfo
    {
        // 组号（相同组会互相支援）
        [ProtoMember(1)]
        public int Group;
        // 玩家名字
        [ProtoMember(2)]
        public string GamerName;
        // 使用阵法ID
        [ProtoMember(3)]
        public int UsingFormationID;
        // 出战英雄信息
        [ProtoMember(4)]
        public List<BattleHeroInfo> HeroInfoList = new List<BattleHeroInfo>();
    }

    /// <summary>
    /// One hero slot in a group: LineIndex and Column place it, MobID names the unit, and IsLeader
    /// marks the slot that counts as leader.
    /// </summary>
    [ProtoContract]
    public class BattleHeroInfo
    {
        // 战斗序号
        [ProtoMember(1)]
        public int LineIndex;
        // 战斗列
        [ProtoMember(2)]
        public int Column;
        // 小怪ID
        [ProtoMember(3)]
        public int MobID;
        // 等级
        [ProtoMember(4)]
        public int Level;
        // 阶位
        [ProtoMember(5)]
        public int Rank;
        // 装备清单
        [ProtoMember(6)]
        public List<Item> EquipList = new List<Item>();
        // 技能清单
        [ProtoMember(7)]
        public List<MobSkill> SkillList = new List<MobSkill>();
        // 是否为队长（用于判定好感技能对象）
        [ProtoMember(8)]
        public bool IsLeader;
        // 血量（一般状态不保存）
        [ProtoMember(9)]
        public int HP;
    }
    
    /// <summary>
    /// Per-battle extras; TowerHeroList carries each tower hero's HP so it can be restored when the
    /// battle starts.
    /// </summary>
    [ProtoContract]
    public class BattleInfoVar
    {
        // 征途ID（对应ChapterSource.ID）
        [ProtoMember(1)]
        public int CampaignID;
        // 战斗目标ID（如通天塔的目标玩家）
        [ProtoMember(2)]
        public Guid TargetID;
        // 神将历练ID
        [ProtoMember(3)]
        public int LegendCampaignID;
        // 剩余复活次数
        [ProtoMember(4)]
        public int DailyReviveTimes;
        // 通天塔英雄信息：需要提前序列化战斗服务器的TowerHero，从中还原血量
        [ProtoMember(5)]
        public List<TowerHero> TowerHeroList = new List<TowerHero>();
        // 剩余能量
        [ProtoMember(6)]
        public int Energy;
    }
}
