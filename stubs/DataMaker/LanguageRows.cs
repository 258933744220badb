// Stand-in for the asset bundles' build: the zh-CN language pack (LanguagePack): the global texts the screens ask
// LanguageCache for, and the translations of the tables LanguageCache.Reload translates (from the rows' own texts).
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;
using static DataMaker.Program;

namespace DataMaker
{
    public static class LanguageRows
    {
        public static LanguagePack Pack()
        {
            LanguagePack pack = new LanguagePack();
            pack.RenewTime = new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            pack.GlobalTextList = Texts(
                // loading tips (TipManager counts tips-1.. up to the first missing one)
                "tips-1", "武将升级后可以提升战斗力。",
                "tips-2", "合理搭配阵型能以少胜多。",
                "tips-3", "每天记得领取签到奖励。",
                // campaigns: chapter-<category>, chapter-<category>-<chapter>, elite-<category>-<chapter>
                "chapter-1", "第一章",
                "chapter-1-1", "黄巾之乱",
                "chapter-1-2", "广宗决战",
                "elite-1-1", "精英 黄巾之乱",
                // activity dungeons: activity-<map>-<tab> the tab's name, -t its text, -d its opening (a text looked up again)
                "activity-1-1", "金币副本", "activity-1-1-t", "截击运粮队，夺取金币。", "activity-1-1-d", "每日全天开放",
                // hero ranks and VIP levels
                "RANK_0", "白", "RANK_1", "绿", "RANK_2", "蓝", "RANK_3", "紫",
                "VIP_0", "VIP0", "VIP_1", "VIP1", "VIP_2", "VIP2", "VIP_3", "VIP3",
                // GameValueType names
                "Money", "金币", "RMB", "钻石", "RMBTradable", "钻石", "Exp", "经验", "Energy", "体力",
                "PvPToken", "军功", "Wine", "烈酒", "GachaPoint", "招募积分", "TowerToken", "塔币",
                // AttributeType names
                "PhysicalAttack", "物理攻击", "SpellAttack", "法术攻击", "PhysicalDefense", "物理防御", "SpellDefense", "法术防御",
                "MaxHitPoint", "生命", "HitPoint", "生命", "AttackSpeed", "攻击速度", "MoveSpeed", "移动速度", "AttackRange", "攻击距离",
                "CriticalChance", "暴击",
                // the formation's bonus at a battle's start (ATTR<attribute index>) and a hero's chain (combo-<type + 1>-title, -content)
                "ATTR2", "物理攻击", "combo-1-title", "技能连携", "combo-1-content", "技能伤害加成{0}",
                // campaign rules (RULE<CampaignRuleType>)
                "RULE3", "只能上阵蜀国武将", "RULE7", "最多上阵{0}名武将",
                // unlockable buttons
                "ButtonName_btn1Arena", "竞技场", "ButtonName_btn2Inventory", "背包", "ButtonName_btn4Shop", "商店",
                "ButtonName_buttonCD", "兑换码", "ButtonName_btn3Challenge", "挑战", "ButtonName_buttonRushTen", "扫荡十次",
                "ButtonName_btn4Daily", "日常", "ButtonName_btn1Active", "活动", "ButtonName_btn8Reward", "奖励",
                "ButtonName_btn4Legend", "列传", "ButtonName_btn9Fusion", "融合", "ButtonName_btnChat", "聊天", "ButtonName_btn4Tower", "试炼之塔",
                // rules screens
                "rules-arena-title", "竞技场规则", "rules-arena-content", "挑战排名高于你的玩家，胜利后交换排名。",
                "rules-legend-title", "列传规则", "rules-legend-content", "拥有对应武将即可挑战列传。",
                "rules-recruit-title", "招募规则", "rules-recruit-reward", "十次招募必得三星以上武将。",
                "rules-fusion-title", "融合规则", "rules-fusion-content", "消耗同星级武将融合出新的武将。",
                "signin-title", "每日签到",
                // messages
                "TXT_NOT_ENOUGH_WINE", "烈酒不足", "TXT_FULLTIMES", "今日次数已用完",
                "TXT_ERROR_NAMESENSITIVEH", "名字包含敏感词", "TXT_ERROR_NAMELENGTH", "名字长度不符合要求", "TXT_ERROR_NAMESAME", "名字已被使用",
                "TXT_QUITTITLE", "退出战斗", "TXT_QUITORNOT", "确定要退出战斗吗？", "TXT_YIELDTITLE", "认输", "TXT_YIELDORNOT", "确定要认输吗？",
                "TXT_FORMATION_EMPTY", "阵型中没有武将", "TXT_HEROLV_NOT_ENOUGH", "武将等级不足", "TXT_HEROFOOD_NOT_ENOUGH", "没有可以喂食的武将",
                "TXT_SHOPNOTOPEN1", "商店尚未开启", "TXT_SHOPNOTOPEN2", "请稍后再来", "TXT_REWARDTOTALMAX", "奖励已领完",
                "TXT_CDKEYUSED", "兑换码已被使用", "TXT_ERROR_INBLACKLIST", "对方在黑名单中", "TXT_ALREADYCOMPLETED_LEVEL", "该关卡已完成",
                "TXT_ARENACDNOTENTER", "挑战冷却中", "TXT_NOAURA", "无", "TXT_RUSHNOWIN", "通关后才能扫荡", "TXT_RUSHNOTENOUGHSTAR", "三星通关后才能扫荡",
                "TXT_SAMESTARDESP", "融合出同星级的武将", "TXT_HIGHSTARDESP", "融合出更高星级的武将",
                "TXT_TOWER_difficulty_1_name", "简单", "TXT_TOWER_difficulty_2_name", "普通", "TXT_TOWER_difficulty_3_name", "困难",
                "TXT_TOWER_difficulty_1_desc", "简单：适合新手", "TXT_TOWER_difficulty_2_desc", "普通：需要一定实力",
                "TXT_INFO_WAINING_PROMOTION_DESC", "进阶素材不足，无法进阶。",
                "Exception_ShopRefreshTimeIsMax", "今日刷新次数已用完",
                "Exception_ShopNotFound", "商店不存在", "Exception_ShopCannotRefresh", "该商店无法刷新", "Exception_ShopItemNotFound", "商品已售出",
                "Exception_GamerEnergyBuyTimesIsMax", "今日购买体力次数已用完", "Exception_GamerMoneyBuyTimesIsMax", "今日购买金币次数已用完",
                "Exception_PaymentInvalidRMBIndex", "无效的充值",
                "Exception_RewardNotExist", "奖励不存在", "Exception_GamerCDKeyIsInvalid", "兑换码无效", "Exception_GamerCDKeyIsNull", "请输入兑换码",
                "Exception_ServerOffline", "服务器维护中，暂时无法连接", "Exception_GamerLevelNotEnough", "等级不足",
                "Exception_QuestNotCompleted", "任务尚未完成", "Exception_RewardDailyNumberMax", "今日已领取",
                "Exception_GachaDailyNumberIsMax", "今日抽取次数已用完",
                "Exception_TowerOpenChest", "没有可以开启的宝箱", "Exception_TowerEnterInvalid", "请先开启上一层的宝箱",
                // local notifications
                "NOTI12", "午间体力已恢复，快来领取吧！", "NOTI18", "晚间体力已恢复，快来领取吧！",
                // help
                "FAQ_TOTAL", "1", "FAQ_TITLE_1", "如何获得武将？", "FAQ_CONTENT_1", "通关关卡或在酒馆招募都能获得武将。",
                // the tutorial's dialogs (DialogTaskMaker): "dialog<n>" is "<prefix>|<count>", each "<prefix>-<i>" is
                // "<DialogType>|<head>|<text>" (4 HEAD_LEFT_CONTENT_TOP, head 0 the adviser's portrait offHead_0)
                "dialog1", "intro1|2", "intro1-1", "4|0|主公，黄巾贼攻到城下了！", "intro1-2", "4|0|请随张将军出城迎敌！");

            pack.SourceTranslationTable = new Dictionary<string, List<Translation>>
            {
                { "ActivitySource", new List<Translation>() },
                { typeof(CampaignSource).Name, Translations(CampaignRows.Campaigns()) },
                { typeof(FormationSource).Name, Translations(HeroRows.Formations()) },
                { typeof(HeroSource).Name, Translations(HeroRows.Heroes()) },
                { typeof(ItemSource).Name, Translations(ItemRows.Items()) },
                { typeof(MobSource).Name, Translations(HeroRows.Mobs()) },
                { typeof(QuestSource).Name, Translations(ActivityRows.Quests()) },
                { typeof(SkillSource).Name, Translations(HeroRows.Skills()) },
                { typeof(SpecialActivitySource).Name, Translations(ActivityRows.SpecialActivities()) },
            };
            return pack;
        }

        static List<Translation> Translations<T>(List<T> rows) where T : ILanguage
        {
            List<Translation> list = new List<Translation>();
            foreach (T row in rows)
            {
                list.Add(new Translation { SourceID = row.SourceID, Name = row.Name, TextList = row.TextList });
            }
            return list;
        }
    }
}
