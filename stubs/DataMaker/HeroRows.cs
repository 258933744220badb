// Stand-in for the asset bundles' build: the rows of the hero tables (HeroSource, MobSource, SkillSource,
// BulletSource, BuffSource, FormationSource, HeroForgeGroupSource).
//
// Ids: heroes 101 Guan Yu and 102 Zhang Liao (playable; 102 evolves into 103, a 4-star Zhang Liao), 201 an exp hero to feed; mobs 101, 102, 103, 201
// (the heroes': the code reads a hero's mob row by the hero's id),
// 301 a soldier and 302 a boss; models 1-3 (heroConfig, heroModelConfig1); skills 1001/1002 auto attacks,
// 1101/1102 active, 1201 passive, 1301 leader aura; bullets 1 arrow, 2 fire ball; buff 1; formations 1, 2;
// forge group 1. Hero cards and fragments are items 5101/5102 and 6101/6102 (ItemRows).
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;
using static DataMaker.Program;

namespace DataMaker
{
    public static class HeroRows
    {
        public static List<HeroSource> Heroes()
        {
            return new List<HeroSource>
            {
                new HeroSource
                {
                    HeroID = 101, Name = "关羽", MobID = 101, StarLevel = 4, FactionType = FactionType.Shu, Type = HeroType.Hero,
                    TextList = Texts("D", "义薄云天的武将，擅长正面冲杀。", "L", "关某在此！"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 20000, CurveRatio = 1.5 },
                    FeedExp = 500, Price = 1000, SkillExp = 100, Icon = "101", DexIndex = 1, NormalMaxLevel = 60,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-1" } },
                    RankEquipList = new List<RankEquip> { new RankEquip { Rank = 1, ItemID = 1001 }, new RankEquip { Rank = 1, ItemID = 1002 }, new RankEquip { Rank = 1, ItemID = 1003 } },
                    PowerUpMaterialList = new List<PowerUpMaterial> { new PowerUpMaterial { RequireLevel = 60, HeroID = 201, Number = 2 }, new PowerUpMaterial { RequireLevel = 70, HeroID = 201, Number = 2 } },
                },
                new HeroSource
                {
                    HeroID = 102, Name = "张辽", MobID = 102, StarLevel = 3, FactionType = FactionType.Wei, Type = HeroType.Hero,
                    TextList = Texts("D", "威震逍遥津的名将，远近皆能。", "L", "来战！"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 18000, CurveRatio = 1.5 },
                    FeedExp = 400, Price = 800, SkillExp = 80, Icon = "102", DexIndex = 2, NormalMaxLevel = 60,
                    EvolveID = 103, EvolveMaterialList = new List<int> { 201, 201 },
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-2" } },
                    RankEquipList = new List<RankEquip> { new RankEquip { Rank = 1, ItemID = 1001 }, new RankEquip { Rank = 1, ItemID = 1002 }, new RankEquip { Rank = 1, ItemID = 1003 } },
                    PowerUpMaterialList = new List<PowerUpMaterial> { new PowerUpMaterial { RequireLevel = 60, HeroID = 201, Number = 2 } },
                },
                new HeroSource
                {
                    HeroID = 103, Name = "张辽·威", MobID = 103, StarLevel = 4, FactionType = FactionType.Wei, Type = HeroType.Hero,
                    TextList = Texts("D", "威震逍遥津的名将，远近皆能。", "L", "来战！"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 20000, CurveRatio = 1.5 },
                    FeedExp = 500, Price = 1000, SkillExp = 100, Icon = "102", DexIndex = 4, NormalMaxLevel = 60,
                    RankEquipList = new List<RankEquip> { new RankEquip { Rank = 1, ItemID = 1001 }, new RankEquip { Rank = 1, ItemID = 1002 }, new RankEquip { Rank = 1, ItemID = 1003 } },
                },
                new HeroSource
                {
                    HeroID = 201, Name = "经验宝宝", MobID = 201, StarLevel = 1, FactionType = FactionType.Qun, Type = HeroType.Exp,
                    TextList = Texts("D", "喂给武将可获得大量经验。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 1000, CurveRatio = 1 },
                    FeedExp = 2000, Price = 100, SkillExp = 0, Icon = "201", DexIndex = 3, NormalMaxLevel = 1,
                },
            };
        }

        public static List<MobSource> Mobs()
        {
            return new List<MobSource>
            {
                new MobSource
                {
                    MobID = 101, Name = "关羽", ModelID = 1, PrimeType = PrimeType.Strength, Gender = Gender.Male, MaxLevel = 60, BulletID = 0,
                    TextList = Texts("D", "关羽"),
                    HPCurve = new CurveValue { BaseValue = 800, MaxValue = 9000, CurveRatio = 1 },
                    PhysicalDamageCurve = new CurveValue { BaseValue = 80, MaxValue = 900, CurveRatio = 1 },
                    SpellDamageCurve = new CurveValue { BaseValue = 40, MaxValue = 400, CurveRatio = 1 },
                    AttributeTable = Attributes(150, 100, 200, 30, 20),
                    SkillList = new List<MobSkill>
                    {
                        new MobSkill { SkillID = 1001, Level = 1 }, new MobSkill { SkillID = 1101, Level = 1 }, new MobSkill { SkillID = 1201, Level = 1 },
                    },
                    DeadSound = "die_male", SelectSound = "select_101", ChargeSound = "charge", CastDuration = 1.2f, Icon = "101",
                },
                ZhangLiao(102, "张辽"),
                ZhangLiao(103, "张辽·威"),
                new MobSource
                {
                    MobID = 201, Name = "经验宝宝", ModelID = 3, PrimeType = PrimeType.Intelligence, Gender = Gender.Male, MaxLevel = 1,
                    TextList = Texts("D", "经验宝宝"),
                    HPCurve = new CurveValue { BaseValue = 100, MaxValue = 100, CurveRatio = 1 },
                    PhysicalDamageCurve = new CurveValue { BaseValue = 10, MaxValue = 10, CurveRatio = 1 },
                    SpellDamageCurve = new CurveValue { BaseValue = 10, MaxValue = 10, CurveRatio = 1 },
                    AttributeTable = Attributes(150, 100, 150, 0, 0),
                    SkillList = new List<MobSkill> { new MobSkill { SkillID = 1001, Level = 1 } },
                    Icon = "201",
                },
                new MobSource
                {
                    MobID = 301, Name = "黄巾兵", ModelID = 3, PrimeType = PrimeType.Strength, Gender = Gender.Male, MaxLevel = 60,
                    TextList = Texts("D", "黄巾兵"),
                    HPCurve = new CurveValue { BaseValue = 300, MaxValue = 3000, CurveRatio = 1 },
                    PhysicalDamageCurve = new CurveValue { BaseValue = 30, MaxValue = 300, CurveRatio = 1 },
                    SpellDamageCurve = new CurveValue { BaseValue = 10, MaxValue = 100, CurveRatio = 1 },
                    AttributeTable = Attributes(150, 120, 150, 10, 10),
                    SkillList = new List<MobSkill> { new MobSkill { SkillID = 1001, Level = 1 } },
                    DeadSound = "die_male", Icon = "301",
                },
                new MobSource
                {
                    MobID = 302, Name = "张角", ModelID = 2, PrimeType = PrimeType.Intelligence, Gender = Gender.Male, MaxLevel = 60, BulletID = 2,
                    TextList = Texts("D", "张角"),
                    HPCurve = new CurveValue { BaseValue = 1500, MaxValue = 15000, CurveRatio = 1 },
                    PhysicalDamageCurve = new CurveValue { BaseValue = 60, MaxValue = 600, CurveRatio = 1 },
                    SpellDamageCurve = new CurveValue { BaseValue = 100, MaxValue = 1000, CurveRatio = 1 },
                    AttributeTable = Attributes(800, 150, 120, 20, 30),
                    SkillList = new List<MobSkill> { new MobSkill { SkillID = 1002, Level = 1 }, new MobSkill { SkillID = 1102, Level = 1 } },
                    DeadSound = "die_male", Icon = "302",
                },
            };
        }

        /// <summary>Zhang Liao's mob row: the evolved hero 103 has 102's stats under its own id and name.</summary>
        static MobSource ZhangLiao(int mobID, string name)
        {
            return new MobSource
            {
                MobID = mobID, Name = name, ModelID = 2, PrimeType = PrimeType.Agility, Gender = Gender.Male, MaxLevel = 60, BulletID = 1,
                TextList = Texts("D", name),
                HPCurve = new CurveValue { BaseValue = 600, MaxValue = 7000, CurveRatio = 1 },
                PhysicalDamageCurve = new CurveValue { BaseValue = 90, MaxValue = 1000, CurveRatio = 1 },
                SpellDamageCurve = new CurveValue { BaseValue = 60, MaxValue = 600, CurveRatio = 1 },
                AttributeTable = Attributes(800, 120, 180, 15, 15),
                SkillList = new List<MobSkill>
                {
                    new MobSkill { SkillID = 1002, Level = 1 }, new MobSkill { SkillID = 1102, Level = 1 }, new MobSkill { SkillID = 1301, Level = 1 },
                },
                DeadSound = "die_male", SelectSound = "select_102", ChargeSound = "charge", CastDuration = 1.0f, Icon = "102",
            };
        }

        /// <summary>
        /// Attack range and move speed in 1/100 units, attack speed in 1/100 of 1.5 s.
        /// </summary>
        static List<AttributeValue> Attributes(int attackRange, int attackSpeed, int moveSpeed, int physicalDefense, int spellDefense)
        {
            return new List<AttributeValue>
            {
                new AttributeValue(AttributeType.AttackRange, attackRange),
                new AttributeValue(AttributeType.AttackSpeed, attackSpeed),
                new AttributeValue(AttributeType.MoveSpeed, moveSpeed),
                new AttributeValue(AttributeType.PhysicalDefense, physicalDefense),
                new AttributeValue(AttributeType.SpellDefense, spellDefense),
                new AttributeValue(AttributeType.CriticalChance, 5),
            };
        }

        // Trigger, Filter and Effect are the ids of SkillTriggerEnum, SkillFilterEnum and EffectEnum; the values of
        // the n-th of each are SkillLevel's Index n entries (comma-separated, as BattleSkillFactory reads them).
        public static List<SkillSource> Skills()
        {
            return new List<SkillSource>
            {
                new SkillSource
                {
                    // on each hit (OWNER_ONHIT), current target (CURRENT_TARGET), HP_CHANGE
                    SkillID = 1001, Name = "普攻", Type = SkillType.AutoAttack, TotalLevel = 1, AffectStrategy = AffectStrategyMode.Once,
                    Trigger = "2", Filter = "7", Effect = "4", Cooldown = 1, TriggerSound = "hit",
                    TextList = Texts("D", "近身攻击敌人。", "S_1", "造成物理伤害。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 100, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "", "hit", 100, new SkillTrigger { Index = 0, Values = "" }, new SkillFilter { Index = 0, Values = "" },
                            new SkillEffect { Index = 0, Values = "-10,0,0" }),
                    },
                },
                new SkillSource
                {
                    SkillID = 1002, Name = "射击", Type = SkillType.AutoAttack, TotalLevel = 1, AffectStrategy = AffectStrategyMode.Once,
                    Trigger = "2", Filter = "7", Effect = "4", Cooldown = 1, TriggerSound = "shoot",
                    TextList = Texts("D", "远程射击敌人。", "S_1", "造成物理伤害。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 100, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "", "hit", 100, new SkillTrigger { Index = 0, Values = "" }, new SkillFilter { Index = 0, Values = "" },
                            new SkillEffect { Index = 0, Values = "-8,0,0" }),
                    },
                },
                new SkillSource
                {
                    // fury cost 30 (CD), enemies within 3 (WHOLE_ATTACKABLE: side 1, range 300), HP_CHANGE
                    SkillID = 1101, Name = "横扫千军", Type = SkillType.Normal, TotalLevel = 5, AffectStrategy = AffectStrategyMode.Once,
                    Trigger = "3", Filter = "9", Effect = "4", Cooldown = 0, TriggerSound = "skill_101",
                    TextList = Texts("D", "挥刀横扫身前所有敌人。", "S_1", "对周围敌人造成80点伤害。", "S_2", "对周围敌人造成120点伤害。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 2000, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "skill_sweep", "hit", 100, new SkillTrigger { Index = 0, Values = "30" }, new SkillFilter { Index = 0, Values = "1,300" },
                            new SkillEffect { Index = 0, Values = "-80,0,0" }),
                        Level(2, "", "", 100, new SkillTrigger { Index = 0, Values = "30" }, new SkillFilter { Index = 0, Values = "1,300" },
                            new SkillEffect { Index = 0, Values = "-120,0,0" }),
                    },
                },
                new SkillSource
                {
                    // fury cost 40 (CD), a random enemy within 8 (RANDOM_ATTACKABLE), fires bullet 2 (TRIGGER_BULLET)
                    SkillID = 1102, Name = "火矢", Type = SkillType.Normal, TotalLevel = 5, AffectStrategy = AffectStrategyMode.Once,
                    Trigger = "3", Filter = "8", Effect = "10", Cooldown = 0, TriggerSound = "skill_102",
                    TextList = Texts("D", "向敌人射出火矢。", "S_1", "造成1.5倍伤害。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 2000, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "skill_fire", "burn", 100, new SkillTrigger { Index = 0, Values = "40" }, new SkillFilter { Index = 0, Values = "1,800" },
                            new SkillEffect { Index = 0, Values = "2,1.5" }),
                    },
                },
                new SkillSource
                {
                    // below 30% HP (OWNER_HPLOWER), self (OWNER_FILTER), heals 200 (HP_CHANGE)
                    SkillID = 1201, Name = "坚守", Type = SkillType.Passive, TotalLevel = 5, AffectStrategy = AffectStrategyMode.Once,
                    Trigger = "4", Filter = "6", Effect = "4", Cooldown = 0,
                    TextList = Texts("D", "生命低于三成时恢复生命。", "S_1", "恢复200点生命。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 2000, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "", "heal", 100, new SkillTrigger { Index = 0, Values = "0.3" }, new SkillFilter { Index = 0, Values = "" },
                            new SkillEffect { Index = 0, Values = "200" }),
                    },
                },
                new SkillSource
                {
                    // aura every 1 s (AuraValues), always (NOCONDITION), own units within 4 (WHOLE_UNIT), heals 5 (HP_CHANGE)
                    SkillID = 1301, Name = "统帅", Type = SkillType.Leader, TotalLevel = 1, AffectStrategy = AffectStrategyMode.Always,
                    Trigger = "12", Filter = "0", Effect = "4", Cooldown = 0,
                    AuraValues = new List<string> { "1", "" },
                    TextList = Texts("D", "每秒为周围友军恢复生命。", "S_1", "每秒恢复5点生命。"),
                    ExpCurve = new CurveValue { BaseValue = 100, MaxValue = 100, CurveRatio = 1 },
                    SkillLevelList = new List<SkillLevel>
                    {
                        Level(1, "", "aura", 100, new SkillTrigger { Index = 0, Values = "" }, new SkillFilter { Index = 0, Values = "0,400,," },
                            new SkillEffect { Index = 0, Values = "5" }),
                    },
                },
            };
        }

        static SkillLevel Level(int level, string triggerEfx, string affectedEfx, int hitChance, SkillTrigger trigger, SkillFilter filter, SkillEffect effect)
        {
            return new SkillLevel
            {
                Level = level, TriggerEfx = triggerEfx, AffectedEfx = affectedEfx, HitChance = hitChance,
                TriggerList = new List<SkillTrigger> { trigger },
                FilterList = new List<SkillFilter> { filter },
                EffectList = new List<SkillEffect> { effect },
            };
        }

        // A bullet flies (Behaviour 1, LineBattleBulletFactory.BEHAVIOR_FLY); with no Prefix it has no sprite sheet
        // (GeneralDirectionalBulletRenderer keeps it unseen), as no art is here. Bullet 0, the melee mobs' (their
        // BulletID is left 0), strikes (Behaviour 2, BEHAVIOR_MELEE): AttackState makes a bullet for every attack.
        public static List<BulletSource> Bullets()
        {
            return new List<BulletSource>
            {
                new BulletSource
                {
                    BullletID = 0, Name = "刀", Speed = 0, Slope = 0, Size = 1, Width = 20, Height = 20, Count = 1, Behaviour = 2, Range = 0,
                    ShootSound = "slash", OnHitSound = "hit", Prefix = "", Particle = "", OnHitParticle = "hitSpark:1", ExtraArg = "0",
                },
                new BulletSource
                {
                    BullletID = 1, Name = "箭矢", Speed = 12, Slope = 0.2f, Size = 1, Width = 20, Height = 4, Count = 1, Behaviour = 1, Range = 0,
                    ShootSound = "shoot", OnHitSound = "hit", Prefix = "", Particle = "arrowTrail:1", OnHitParticle = "hitSpark:1", ExtraArg = "0",
                },
                new BulletSource
                {
                    BullletID = 2, Name = "火球", Speed = 8, Slope = 0, Size = 1.5f, Width = 30, Height = 30, Count = 1, Behaviour = 1, Range = 150,
                    ShootSound = "fire", OnHitSound = "burn", Prefix = "", Particle = "fireTrail:1", OnHitParticle = "burn:1.5", ExtraArg = "0",
                },
            };
        }

        public static List<BuffSource> Buffs()
        {
            return new List<BuffSource>
            {
                new BuffSource
                {
                    BuffID = 1, Name = "桃园结义", HeroList = new List<int> { 101, 102 }, SkillLevel = 1, SkillLinkPercent = 10,
                    TextList = Texts("D", "关羽与张辽同时上阵时物理攻击提升10%。"),
                    AttributeList = new List<AttributeValue> { new AttributeValue(AttributeType.PhysicalAttack, 0, 10) },
                },
            };
        }

        // Slots 0..8 of the 3x3 grid (row = slot / 3, column = slot % 3).
        public static List<FormationSource> Formations()
        {
            return new List<FormationSource>
            {
                new FormationSource
                {
                    FormationID = 1, Name = "锋矢阵", RequireLevel = 1, SlotList = new List<int> { 1, 3, 4, 5, 7 },
                    TextList = Texts("D", "攻守平衡的基础阵型。"),
                    AttributeTable = new List<AttributeValue> { new AttributeValue(AttributeType.PhysicalAttack, 10) },
                },
                new FormationSource
                {
                    FormationID = 2, Name = "鹤翼阵", RequireLevel = 10, SlotList = new List<int> { 0, 2, 4, 6, 8 },
                    TextList = Texts("D", "两翼展开，利于远程。"),
                    AttributeTable = new List<AttributeValue> { new AttributeValue(AttributeType.PhysicalDefense, 10) },
                },
            };
        }

        public static List<HeroForgeGroupSource> HeroForgeGroups()
        {
            return new List<HeroForgeGroupSource>
            {
                new HeroForgeGroupSource
                {
                    HeroForgeGroupID = 1, Name = "三星融合", StarLevel = 3, IsAdvance = false, Cost = 1000,
                    DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 5101, MinNumber = 1, MaxNumber = 1, Chance = 5000 },
                        new ItemDrop { ItemID = 5102, MinNumber = 1, MaxNumber = 1, Chance = 5000 },
                    },
                },
            };
        }
    }
}
