// Stand-in for the asset bundles' build: the rows of the quest and reward tables (QuestSource, RewardSource,
// SpecialActivitySource, DeblockSource).
//
// Ids: quests 1 and 2 (main, one after the other) and 101, 102 (daily); rewards 1-2 sign-in days, 3-4 online,
// 5 level 5, 6 login streak, 7 chapter 1 stars (CategoryID * 100 + ChapterID), 8 elite chapter 1 stars, 9 first
// charge, 10 arena rank 1, 11-12 the special activities' groups, 240 what the tavern's chest (gacha 8) shows it
// gives (GachaUIManager.onGachaBoxClick), 271 the limited gacha's chest
// (GamerHelper.getLimitGachaRewardID), 71 the login streak's first day, 81 the daily gacha's pool, 101 the charge
// rebate, 161-163 the server-open login days (an activity's group's: activity * 10 + group); special activities 1
// (reach level 10), 7 (login streak, GamerHelper.getLoginSPActivityID), 8 (daily gacha, getGachaSPActivityID), 10
// (charge rebate, getChargeSPActivityID), 16 (server-open login days, getOpenLoginSPActivityID) and 21 (the limited
// gacha, GamerHelper.getSPLimitGachaID: the points of gachas 9 and 10); unlocks 1 arena, 2 legend, 3 tower.
using System.Collections.Generic;
using CYMEZO.Game;
using static DataMaker.Program;

namespace DataMaker
{
    public static class ActivityRows
    {
        // DisplayTime, StartTime and EndTime are minutes past midnight (shown all day).
        public static List<QuestSource> Quests()
        {
            return new List<QuestSource>
            {
                new QuestSource
                {
                    QuestID = 1, Name = "初出茅庐", Type = QuestType.Main, SortOrder = 1, DisplayTime = 0, StartTime = 0, EndTime = 1440,
                    TextList = Texts("B", "通关黄巾之乱", "AT", "黄巾作乱，前去平定吧。", "CT", "干得好！", "O0", "通关黄巾之乱"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.CompleteCampaign_StarLevel, TriggerValue = 1, MaxStatus = 1, Text = "通关黄巾之乱" },
                    },
                    RewardExp = 50, RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 500 } },
                    RewardItemList = new List<ItemReward> { new ItemReward { ItemID = 2001, Number = 2 } },
                    NextQuestList = new List<int> { 2 }, UniqueID = "",
                    Redirection = new Redirection { Type = RedirectionType.Campaign, ID = "1-1-1" },
                },
                new QuestSource
                {
                    QuestID = 2, Name = "平定黄巾", Type = QuestType.Main, SortOrder = 2, DisplayTime = 0, StartTime = 0, EndTime = 1440,
                    TextList = Texts("B", "通关广宗决战", "AT", "击败张角。", "CT", "黄巾已平！", "O0", "通关广宗决战"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.CompleteCampaign_StarLevel, TriggerValue = 2, MaxStatus = 1, Text = "通关广宗决战" },
                    },
                    RewardExp = 80, RewardList = new List<GameValue> { new GameValue { Type = GameValueType.RMB, Value = 50 } },
                    RequireCompleteQuestList = new List<int> { 1 }, UniqueID = "",
                    Redirection = new Redirection { Type = RedirectionType.Campaign, ID = "1-1-2" },
                },
                new QuestSource
                {
                    QuestID = 101, Name = "每日招募", Type = QuestType.Daily, SortOrder = 1, DisplayTime = 0, StartTime = 0, EndTime = 1440,
                    TextList = Texts("B", "进行一次招募", "AT", "去酒馆招募武将吧。", "CT", "招募完成。", "O0", "招募1次"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.GachaAny, TriggerValue = 0, MaxStatus = 1, Text = "招募1次" },
                    },
                    RewardExp = 20, RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Money, Value = 1000 } },
                    UniqueID = "",
                    Redirection = new Redirection { Type = RedirectionType.HeroGacha, ID = "" },
                },
                new QuestSource
                {
                    QuestID = 102, Name = "日常征战", Type = QuestType.Daily, SortOrder = 2, DisplayTime = 0, StartTime = 0, EndTime = 1440,
                    TextList = Texts("B", "通关任意关卡3次", "AT", "出征吧。", "CT", "辛苦了。", "O0", "通关关卡3次"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.CompleteCampaign, TriggerValue = 0, MaxStatus = 3, Text = "通关关卡3次" },
                    },
                    RewardExp = 20,
                    RewardList = new List<GameValue> { new GameValue { Type = GameValueType.Energy, Value = 10 }, new GameValue { Type = GameValueType.RMB, Value = 10 } },
                    UniqueID = "",
                    Redirection = new Redirection { Type = RedirectionType.Campaign, ID = "1-1-1" },
                },
            };
        }

        // The sign-in days are SignDays' rows (ids 1101-2231), not 1-2; 13 is the CD-keys' gift, 14 level 1's reward.
        public static List<RewardSource> Rewards()
        {
            List<RewardSource> rewards = new List<RewardSource>
            {
                Reward(13, "兑换码礼包", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 5000), new ItemReward { ItemID = 6101, Number = 5 }),
                Reward(14, "1级奖励", RewardType.LevelUpReward, 1, 0, Values(GameValueType.Money, 2000)),
                Reward(3, "在线5分钟", RewardType.OnlineReward, 1, 5, Values(GameValueType.Money, 500)),
                Reward(4, "在线10分钟", RewardType.OnlineReward, 2, 10, Values(GameValueType.RMB, 10)),
                Reward(5, "5级奖励", RewardType.LevelUpReward, 5, 0, Values(GameValueType.RMB, 50), new ItemReward { ItemID = 563, Number = 1 }),
                Reward(6, "连续登录1天", RewardType.ContinuousLogin, 1, 0, Values(GameValueType.Energy, 20)),
                Reward(7, "第一章星级奖励", RewardType.NormalCampaignStarReward, 101, 6, Values(GameValueType.Money, 1000), new ItemReward { ItemID = 4001, Number = 1 },
                    new ItemReward { ItemID = 551, Number = 3 }),
                Reward(8, "精英第一章星级奖励", RewardType.EliteCampaignStarReward, 1, 3, Values(GameValueType.RMB, 20)),
                Reward(9, "首次充值", RewardType.ChargeRMB, 0, 0, Values(GameValueType.RMB, 60), new ItemReward { ItemID = 5101, Number = 1 }),
                Reward(10, "竞技场第1名", RewardType.ArenaRank, 1, 0, Values(GameValueType.PvPToken, 100)),
                // 90-95: an arena run's reward for 0-5 wins (HeroArenaPanel.arenaFinish).
                Reward(90, "竞技场0胜", RewardType.Arena, 0, 0, Values(GameValueType.Money, 500)),
                Reward(91, "竞技场1胜", RewardType.Arena, 1, 0, Values(GameValueType.Money, 1000, GameValueType.PvPToken, 10)),
                Reward(92, "竞技场2胜", RewardType.Arena, 2, 0, Values(GameValueType.Money, 1500, GameValueType.PvPToken, 20)),
                Reward(93, "竞技场3胜", RewardType.Arena, 3, 0, Values(GameValueType.Money, 2000, GameValueType.PvPToken, 30)),
                Reward(94, "竞技场4胜", RewardType.Arena, 4, 0, Values(GameValueType.Money, 2500, GameValueType.PvPToken, 40)),
                Reward(95, "竞技场5胜", RewardType.Arena, 5, 0, Values(GameValueType.Money, 3000, GameValueType.PvPToken, 50)),
                Reward(11, "冲级达人", RewardType.Unknown, 0, 0, Values(GameValueType.RMB, 100)),
                Reward(12, "连续登录第2天", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 2000)),
                Reward(240, "十次寻访必得", RewardType.Unknown, 0, 0, Values(), new ItemReward { ItemID = 5101, Number = 1 }),
                Reward(271, "限时招募宝箱", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 2000), new ItemReward { ItemID = 563, Number = 1 }),
                Reward(71, "连续登录第1天", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 1000), new ItemReward { ItemID = 2001, Number = 2 }),
                Reward(81, "每日扭蛋", RewardType.Unknown, 0, 0, Values(),
                    new ItemReward { ItemID = 2001, Number = 3 }, new ItemReward { ItemID = 563, Number = 1 }, new ItemReward { ItemID = 4001, Number = 1 }),
                Reward(101, "累计充值60钻石", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 5000)),
                Reward(161, "开服第1天", RewardType.Unknown, 0, 0, Values(GameValueType.Money, 3000), new ItemReward { ItemID = 563, Number = 1 }),
                Reward(162, "开服第2天", RewardType.Unknown, 0, 0, Values(GameValueType.RMB, 50)),
                Reward(163, "开服第3天", RewardType.Unknown, 0, 0, Values(GameValueType.RMB, 100)),
            };
            rewards.AddRange(SignDays());
            return rewards;
        }

        /// <summary>
        /// A sign-in reward for each day of each month (the sign-in menu shows the days of the server's month,
        /// CompareValue month * 100 + day): money on odd days, a small chest on even days.
        /// </summary>
        static List<RewardSource> SignDays()
        {
            List<RewardSource> days = new List<RewardSource>();
            for (int month = 1; month <= 12; month++)
            {
                for (int day = 1; day <= System.DateTime.DaysInMonth(2016, month); day++)
                {
                    int signDay = month * 100 + day;
                    days.Add(day % 2 == 1
                        ? Reward(1000 + signDay, "签到第" + day + "天", RewardType.Sign, signDay, 0, Values(GameValueType.Money, 1000))
                        : Reward(1000 + signDay, "签到第" + day + "天", RewardType.Sign, signDay, 0, Values(), new ItemReward { ItemID = 4001, Number = 1 }));
                }
            }
            return days;
        }

        static RewardSource Reward(int id, string name, RewardType type, int compareValue, int relatedValue, List<GameValue> values, params ItemReward[] items)
        {
            return new RewardSource
            {
                RewardID = id, Name = name, Type = type, CompareValue = compareValue, RelatedValue = relatedValue,
                RewardValueList = values, RewardItemRewardList = new List<ItemReward>(items),
                MaxDailyNumber = 1, MaxTotalNumber = 1, MaxStackNumber = 1, IsDirectReward = false, EnableCombineReward = false,
            };
        }

        static List<GameValue> Values(params object[] typesAndValues)
        {
            List<GameValue> list = new List<GameValue>();
            for (int i = 0; i + 1 < typesAndValues.Length; i += 2)
            {
                list.Add(new GameValue { Type = (GameValueType)typesAndValues[i], Value = (int)typesAndValues[i + 1] });
            }
            return list;
        }

        // An objective's Group is the SpecialActivityGroup that pays its RewardID.
        public static List<SpecialActivitySource> SpecialActivities()
        {
            return new List<SpecialActivitySource>
            {
                new SpecialActivitySource
                {
                    SpecialActivityID = 1, Name = "冲级达人", Type = SpecialActivityType.Normal, IsDisplay = true, IsRepeatable = false, MaxRewardNumber = 0,
                    TextList = Texts("B", "等级达到10级即可领取奖励", "D", "活动期间等级达到10级，领取100钻石。"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.GamerLevelUp_Level, TriggerValue = 10, MaxStatus = 1, Text = "等级达到10级" },
                    },
                    GroupList = new List<SpecialActivityGroup> { new SpecialActivityGroup { Group = 1, RewardID = 11, RankSize = 0 } },
                },
                new SpecialActivitySource
                {
                    SpecialActivityID = 7, Name = "连续登录", Type = SpecialActivityType.ContinuousLogin, IsDisplay = true, IsRepeatable = false, MaxRewardNumber = 0,
                    TextList = Texts("B", "连续登录领好礼", "D", "每天登录游戏即可领取奖励。"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.ContinuousLogin, TriggerValue = 1, MaxStatus = 1, Text = "登录1天" },
                        new Objective { Group = 2, TriggerType = ObjectiveTriggerType.ContinuousLogin, TriggerValue = 2, MaxStatus = 1, Text = "登录2天" },
                    },
                    GroupList = new List<SpecialActivityGroup>
                    {
                        new SpecialActivityGroup { Group = 1, RewardID = 71, RankSize = 0 }, new SpecialActivityGroup { Group = 2, RewardID = 12, RankSize = 0 },
                    },
                },
                // The daily gacha draws one of its first group's reward's items (UIActiveSPMenuManager.initGacha shows them).
                new SpecialActivitySource
                {
                    SpecialActivityID = 8, Name = "每日扭蛋", Type = SpecialActivityType.DailyGacha, IsDisplay = true, IsRepeatable = true, MaxRewardNumber = 0,
                    TextList = Texts("B", "每天扭蛋一次", "D", "每天可扭蛋一次，领取扭到的奖励。"),
                    GroupList = new List<SpecialActivityGroup> { new SpecialActivityGroup { Group = 1, RewardID = 81, RankSize = 0 } },
                },
                new SpecialActivitySource
                {
                    SpecialActivityID = 10, Name = "累计充值", Type = SpecialActivityType.Normal, IsDisplay = true, IsRepeatable = false, MaxRewardNumber = 0,
                    TextList = Texts("B", "累计充值60钻石领取奖励", "D", "活动期间累计充值60钻石，领取5000银两。"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.TotalChargedRMB, TriggerValue = 0, MaxStatus = 60, Text = "累计充值60钻石" },
                    },
                    GroupList = new List<SpecialActivityGroup> { new SpecialActivityGroup { Group = 1, RewardID = 101, RankSize = 0 } },
                },
                // A group's objective counts the days the gamer has logged in since the server opened.
                new SpecialActivitySource
                {
                    SpecialActivityID = 16, Name = "开服登录", Type = SpecialActivityType.Normal, IsDisplay = true, IsRepeatable = false, MaxRewardNumber = 0,
                    TextList = Texts("B", "开服期间累计登录领取奖励", "D", "开服期间每登录一天，领取一天的奖励。"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.ServerDailyLogin, TriggerValue = 0, MaxStatus = 1, Text = "登录1天" },
                        new Objective { Group = 2, TriggerType = ObjectiveTriggerType.ServerDailyLogin, TriggerValue = 0, MaxStatus = 2, Text = "登录2天" },
                        new Objective { Group = 3, TriggerType = ObjectiveTriggerType.ServerDailyLogin, TriggerValue = 0, MaxStatus = 3, Text = "登录3天" },
                    },
                    GroupList = new List<SpecialActivityGroup>
                    {
                        new SpecialActivityGroup { Group = 1, RewardID = 161, RankSize = 0 }, new SpecialActivityGroup { Group = 2, RewardID = 162, RankSize = 0 },
                        new SpecialActivityGroup { Group = 3, RewardID = 163, RankSize = 0 },
                    },
                },
                new SpecialActivitySource
                {
                    SpecialActivityID = 21, Name = "限时招募", Type = SpecialActivityType.Normal, IsDisplay = true, IsRepeatable = false, MaxRewardNumber = 0,
                    TextList = Texts("B", "限时招募积分达到10即可开启宝箱", "D", "活动期间在限时招募中招募，每次获得积分，按积分排名。"),
                    ObjectiveList = new List<Objective>
                    {
                        new Objective { Group = 1, TriggerType = ObjectiveTriggerType.GachaRewardPoint, TriggerValue = 0, MaxStatus = 10, Text = "限时招募积分10" },
                    },
                    GroupList = new List<SpecialActivityGroup> { new SpecialActivityGroup { Group = 1, RewardID = 271, RankSize = 10 } },
                },
            };
        }

        public static List<DeblockSource> Deblocks()
        {
            return new List<DeblockSource>
            {
                new DeblockSource
                {
                    DeblockID = 1, Name = "竞技场", RequireGamerLevel = 15, RequireVIPLevel = 0, Type = DeblockType.One, Image = "arena",
                    TextList = Texts("D", "15级开启竞技场。"), Redirection = new Redirection { Type = RedirectionType.Arena, ID = "" },
                },
                new DeblockSource
                {
                    DeblockID = 2, Name = "列传", RequireGamerLevel = 20, RequireVIPLevel = 0, Type = DeblockType.One, Image = "legend",
                    TextList = Texts("D", "20级开启列传。"), Redirection = new Redirection { Type = RedirectionType.Legend, ID = "1" },
                },
                new DeblockSource
                {
                    DeblockID = 3, Name = "试炼之塔", RequireGamerLevel = 21, RequireVIPLevel = 0, Type = DeblockType.One, Image = "tower",
                    TextList = Texts("D", "21级开启试炼之塔。"), Redirection = new Redirection { Type = RedirectionType.Tower, ID = "1" },
                },
            };
        }
    }
}
