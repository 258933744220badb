// Stand-in for the asset bundles' build: the rows of the battle tables (BattleSource, CampaignSource, LegendSource,
// LegendCampaignSource, TowerSource).
//
// Ids: battles 1 and 2 (campaigns), 3 (the elite stage), 11 (legend campaigns), 21 (tower), 41 (the activity
// dungeon), each in scene "map2"; campaigns 1 "1-1-1" and 2 "1-1-2" (chapter 1, normal), 101 "1-1-1" (elite), with
// first-clear drop group 3, and 201 "1-1-1" (the activity dungeons' first tab, time-limited: open all day, twice a
// day); legend 1 (hero 101) with legend campaigns 1 and 2 (a wine each, the cost LegendEntrance checks); tower 1 with
// three easy and three normal floors (drop group 5, buff skill 1201).
using System.Collections.Generic;
using CYMEZO.Game;
using static DataMaker.Program;

namespace DataMaker
{
    public static class CampaignRows
    {
        // A spawn of the wave's group is placed at column X from the right, lane LaneIndex (0..2); spawns of group -1
        // are the pool a wave's RandomNumber draws from. Each wave's group has a boss (BossHPNumber > 0), which the
        // heroes march on (PVEReadyState); the last wave's is the battle's.
        public static List<BattleSource> Battles()
        {
            return new List<BattleSource>
            {
                new BattleSource
                {
                    BattleID = 1, Name = "黄巾之乱", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(1, 301, 0, 2, 1), Spawn(1, 301, 2, 2, 1),
                        new BattleSpawn { Group = 1, MobID = 301, LaneIndex = 1, X = 4, Level = 1, BossHPNumber = 1, DisplayName = "黄巾头目" },
                        Spawn(2, 301, 0, 2, 2), Spawn(2, 301, 1, 3, 2), Spawn(2, 301, 2, 2, 2),
                        new BattleSpawn { Group = 2, MobID = 301, LaneIndex = 1, X = 5, Level = 2, BossHPNumber = 1, DisplayName = "黄巾头目" },
                        Spawn(-1, 301, 0, 0, 1),
                    },
                    WaveList = new List<BattleWave>
                    {
                        new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 0, RandomLevel = 1 },
                        new BattleWave { Group = 2, Wave = 2, Time = 20, RandomNumber = 1, RandomLevel = 2 },
                    },
                },
                new BattleSource
                {
                    BattleID = 2, Name = "广宗决战", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(1, 301, 0, 2, 3), Spawn(1, 301, 1, 2, 3), Spawn(1, 301, 2, 2, 3),
                        new BattleSpawn { Group = 1, MobID = 301, LaneIndex = 1, X = 4, Level = 3, BossHPNumber = 1, DisplayName = "黄巾头目" },
                        Spawn(2, 301, 0, 2, 4), Spawn(2, 301, 2, 2, 4),
                        new BattleSpawn { Group = 2, MobID = 302, LaneIndex = 1, X = 4, Level = 5, BossHPNumber = 3, DisplayName = "张角" },
                    },
                    WaveList = new List<BattleWave>
                    {
                        new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 0, RandomLevel = 3 },
                        new BattleWave { Group = 2, Wave = 2, Time = 20, RandomNumber = 0, RandomLevel = 4 },
                    },
                },
                // Battle 3, the elite stage's: Zhang Jue and his guards, too strong for a new gamer's heroes.
                new BattleSource
                {
                    BattleID = 3, Name = "黄巾精锐", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(1, 301, 0, 2, 60), Spawn(1, 301, 2, 2, 60),
                        new BattleSpawn { Group = 1, MobID = 302, LaneIndex = 1, X = 4, Level = 60, BossHPNumber = 3, DisplayName = "张角" },
                    },
                    WaveList = new List<BattleWave> { new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 0, RandomLevel = 60 } },
                },
                new BattleSource
                {
                    BattleID = 11, Name = "过关斩将", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(1, 301, 0, 2, 10), Spawn(1, 301, 2, 2, 10),
                        new BattleSpawn { Group = 1, MobID = 302, LaneIndex = 1, X = 3, Level = 10, BossHPNumber = 2, DisplayName = "守将" },
                    },
                    WaveList = new List<BattleWave> { new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 0, RandomLevel = 10 } },
                },
                // Battle 41, the activity dungeon's: one wave (the client finds a campaign's history by its battle, so it
                // has a battle of its own).
                new BattleSource
                {
                    BattleID = 41, Name = "金币副本", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(1, 301, 0, 2, 1), Spawn(1, 301, 2, 2, 1),
                        new BattleSpawn { Group = 1, MobID = 301, LaneIndex = 1, X = 4, Level = 1, BossHPNumber = 1, DisplayName = "运粮官" },
                    },
                    WaveList = new List<BattleWave> { new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 0, RandomLevel = 1 } },
                },
                // Battle 31, the arena's fight (its map, also "map2"): the sides are the BattleInfo's groups.
                new BattleSource
                {
                    BattleID = 31, Name = "竞技场", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>(), WaveList = new List<BattleWave>(),
                },
                new BattleSource
                {
                    BattleID = 21, Name = "试炼之塔", SceneName = "2", Width = 16, Height = 9,
                    SpawnList = new List<BattleSpawn>
                    {
                        Spawn(0, 302, 1, 0, 15),
                        Spawn(1, 301, 0, 2, 15), Spawn(1, 301, 1, 2, 15), Spawn(1, 301, 2, 2, 15),
                        Spawn(2, 302, 1, 0, 15),
                        Spawn(-1, 301, 0, 0, 15),
                    },
                    WaveList = new List<BattleWave> { new BattleWave { Group = 1, Wave = 1, Time = 0, RandomNumber = 2, RandomLevel = 15 } },
                },
            };
        }

        static BattleSpawn Spawn(int group, int mobID, int lane, int x, int level)
        {
            return new BattleSpawn { Group = group, MobID = mobID, LaneIndex = lane, X = x, Level = level, DisplayName = "" };
        }

        // Prefix is "chapter-section-index" (CategoryID-ChapterID-SortOrder), as the campaign redirection reads it.
        public static List<CampaignSource> Campaigns()
        {
            return new List<CampaignSource>
            {
                new CampaignSource
                {
                    CampaignID = 1, Name = "黄巾之乱", Type = CampaignType.Normal, Prefix = "1-1-1", CategoryID = 1, ChapterID = 1, SortOrder = 1,
                    BattleID = 1, CostEnergy = 6, RequireLevel = 1, DailyMaxNumber = 0, FirstItemDropGroupID = 3,
                    TextList = Texts("D", "黄巾军四起，前往平乱。"),
                    HeroDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 1, Chance = 2000 } },
                    ItemDropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 2001, MinNumber = 1, MaxNumber = 2, Chance = 5000 },
                        new ItemDrop { ItemID = 1001, MinNumber = 1, MaxNumber = 1, Chance = 1000 },
                    },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 100 }, new GameValue { Type = GameValueType.Exp, Value = 60 } },
                },
                new CampaignSource
                {
                    CampaignID = 2, Name = "广宗决战", Type = CampaignType.Normal, Prefix = "1-1-2", CategoryID = 1, ChapterID = 1, SortOrder = 2,
                    BattleID = 2, CostEnergy = 6, RequireLevel = 1, DailyMaxNumber = 0, FirstItemDropGroupID = 3, IsLastInChapter = true,
                    RequireCampaignList = new List<int> { 1 },
                    TextList = Texts("D", "击败张角，平定黄巾。"),
                    HeroDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6102, MinNumber = 1, MaxNumber = 1, Chance = 2000 } },
                    ItemDropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 2001, MinNumber = 1, MaxNumber = 3, Chance = 5000 },
                        new ItemDrop { ItemID = 1002, MinNumber = 1, MaxNumber = 1, Chance = 1000 },
                    },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 150 }, new GameValue { Type = GameValueType.Exp, Value = 80 } },
                },
                new CampaignSource
                {
                    CampaignID = 101, Name = "黄巾之乱（精英）", Type = CampaignType.Elite, Prefix = "1-1-1", CategoryID = 1, ChapterID = 1, SortOrder = 1,
                    BattleID = 3, CostEnergy = 12, RequireLevel = 5, DailyMaxNumber = 3, FirstItemDropGroupID = 3, IsLastInChapter = true,
                    RequireCampaignList = new List<int> { 2 },
                    TextList = Texts("D", "更强的黄巾军。"),
                    HeroDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 2, Chance = 5000 } },
                    ItemDropList = new List<ItemDrop> { new ItemDrop { ItemID = 1002, MinNumber = 1, MaxNumber = 1, Chance = 3000 } },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 300 }, new GameValue { Type = GameValueType.Exp, Value = 120 } },
                },
                // The activity dungeons' tab "1-1" (UIActiveBattleMenuManager): open all day (Duration 0) on every day (no
                // periods), its daily count shared by the tab's stages.
                new CampaignSource
                {
                    CampaignID = 201, Name = "金币副本·初级", Type = CampaignType.TimeLimit, Prefix = "1-1-1", CategoryID = 1, ChapterID = 1, SortOrder = 1,
                    BattleID = 41, CostEnergy = 6, RequireLevel = 1, DailyMaxNumber = 2,
                    TextList = Texts("D", "截击运粮队，夺取金币。"),
                    ItemDropList = new List<ItemDrop> { new ItemDrop { ItemID = 2001, MinNumber = 1, MaxNumber = 2, Chance = 5000 } },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 1000 }, new GameValue { Type = GameValueType.Exp, Value = 40 } },
                },
            };
        }

        public static List<LegendSource> Legends()
        {
            return new List<LegendSource>
            {
                new LegendSource
                {
                    LegendID = 1, Name = "关羽传", SortOrder = 1, RequireLevel = 20, RequireHeroID = 101, ItemDropGroupID = 4,
                    TextList = Texts("D", "千里走单骑，过五关斩六将。"),
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 2000 } },
                    DisplayDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 2, Chance = 10000 } },
                },
            };
        }

        public static List<LegendCampaignSource> LegendCampaigns()
        {
            return new List<LegendCampaignSource>
            {
                new LegendCampaignSource
                {
                    LegendCampaignID = 1, Name = "过五关", LegendID = 1, Order = 1, RewardChestRank = 1, BattleID = 11, ItemDropGroupID = 4,
                    TextList = Texts("D", "闯过五道关隘。"),
                    Cost = new GameValue { Type = GameValueType.Wine, Value = 1 },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 500 } },
                    RuleList = new List<CampaignRule> { new CampaignRule { Type = CampaignRuleType.Number, Value = "5" } },
                    ItemDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 1, Chance = 10000 } },
                },
                new LegendCampaignSource
                {
                    LegendCampaignID = 2, Name = "斩六将", LegendID = 1, Order = 2, RewardChestRank = 2, BattleID = 11, ItemDropGroupID = 4,
                    TextList = Texts("D", "斩杀六员守将。"),
                    Cost = new GameValue { Type = GameValueType.Wine, Value = 1 },
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 800 } },
                    RuleList = new List<CampaignRule> { new CampaignRule { Type = CampaignRuleType.AllShu, Value = "" } },
                    RequireCampaignList = new List<int> { 1 },
                    ItemDropList = new List<ItemDrop> { new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 2, Chance = 10000 } },
                },
            };
        }

        // A floor's ItemDropGroup, Token and Money are comma lists (TowerFloorData's lists), an entry a floor of the
        // difficulty (the last one for the floors past it): the tower has as many floors as Money entries. A floor's
        // boss is the tower battle's spawn of the floor's group (0 the first floor; BattleInfoHelper.InitTowerMap).
        public static List<TowerSource> Towers()
        {
            return new List<TowerSource>
            {
                new TowerSource
                {
                    TowerID = 1, Name = "试炼之塔", BattleID = 21, ItemDropGroupID = 5, Icon = "tower1",
                    TextList = Texts("D", "逐层挑战，获得塔币。"),
                    BuffList = new List<int> { 1201 },
                    TowerDataList = new List<TowerFloorData>
                    {
                        new TowerFloorData { Difficulty = TowerDifficulty.Easy, ItemDropGroup = "5", Token = "10,20,30", Money = "500,1000,1500" },
                        new TowerFloorData { Difficulty = TowerDifficulty.Normal, ItemDropGroup = "5", Token = "20,40,60", Money = "1000,2000,3000" },
                    },
                },
            };
        }
    }
}
