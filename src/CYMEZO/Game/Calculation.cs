/*
 * Holds the game's balance formulas in one shared instance. Most methods map a VIP level, gamer
 * level or purchase count to a limit or price through fixed switch tables. Others derive values
 * from hero, skill, shop or item data. Initialize must run before GetLevelExp can answer gamer or
 * VIP lookups, because it fills both tables that GetLevelExp reads. Hero attribute totals are
 * built recursively per hero and rank, and cached on the instance. The money-purchase helpers size
 * a batch with GetDailyLeftTime, then sum the per-purchase cost or value across it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public class Calculation
    {
        /// <summary>
        /// Created eagerly when the class is first used, so every caller of Instance shares the
        /// same tables and hero attribute cache.
        /// </summary>
        private static readonly Calculation _instance = new Calculation();

        public static Calculation Instance()
        {
            return _instance;
        }

        /// <summary>
        /// 经验表
        /// </summary>
        private Dictionary<int, int> GamerExpTable = new Dictionary<int, int>();
        /// <summary>
        /// Starts empty and is replaced as a whole by InitializeExpTable; until then GetLevelExp
        /// returns -1 for every VIP level.
        /// </summary>
        private Dictionary<int, int> VIPExpTable = new Dictionary<int, int>();

        /// <summary>
        /// Cache keyed by "heroID:rank"; entries are never removed, so a cached list lives as long
        /// as the instance.
        /// </summary>
        private Dictionary<string, List<AttributeValue>> heroAttributeTable = new Dictionary<string, List<AttributeValue>>();

        /// <summary>
        /// Must be called before gamer or VIP experience lookups; calling it again rewrites the
        /// gamer entries and replaces the VIP table.
        /// </summary>
        public void Initialize()
        {
            InitializeExpTable();
        }

        /// <summary>
        /// VIP levels 0 to 4 get one free challenge; all other values, negatives included, fall to
        /// the default of two.
        /// </summary>
        public int GetArenaFreeChallengeTimes(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return 1;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Only the first purchase (times 0) costs 50; every later purchase costs 200.
        /// </summary>
        public int GetArenaBuyCost(int times)
        {
            switch (times)
            {
                case 0:
                    return 50;
                default:
                    return 200;
            }
        }

        /// <summary>
        /// Case 15 shares the default branch, so any level above 14, or below 0, gets 4.
        /// </summary>
        public int GetArenaDailyBuyTimes(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return 1;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    return 2;
                case 15:
                default:
                    return 4;
            }
        }

        /// <summary>
        /// Levels 0-4 give no revive, 5-9 one, 10-14 two, and everything else, including negatives,
        /// three.
        /// </summary>
        public int GetBattleReviveTimes(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return 0;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return 1;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// 计算关卡的奖励经验
        /// </summary>
        /// <param name="campaignSource">关卡</param>
        /// <returns>经验值</returns>
        public int GetCampaignRewardExp(CampaignSource campaignSource)
        {
            // The reward equals the stage's energy cost, e.g. a stage costing 6 energy grants 6
            // experience.
            return campaignSource.CostEnergy;
        }

        /// <summary>
        /// 根据vip等级计算玩家每日扫荡次数
        /// </summary>
        /// <param name="vipLevel">vip等级</param>
        /// <returns>扫荡次数</returns>
        public int GetDailyMaxAutoCampaignTimes(int vipLevel)
        {
            // Unlisted levels, including negatives and anything above 14, get the default of 160.
            switch (vipLevel)
            {
                case 0: return 0;
                case 1: return 20;
                case 2: return 25;
                case 3: return 30;
                case 4: return 35;
                case 5: return 40;
                case 6: return 50;
                case 7: return 60;
                case 8: return 70;
                case 9: return 80;
                case 10: return 90;
                case 11: return 100;
                case 12: return 110;
                case 13: return 120;
                case 14: return 140;
                default: return 160;
            }
        }

        /// <summary>
        /// 根据vip等级计算玩家可重置挑战次数
        /// </summary>
        /// <param name="vipLevel">玩家vip等级</param>
        /// <returns>重置挑战次数</returns>
        public int GetEliteCampaignResetTimes(int vipLevel)
        {
            // The bounds 0 and 14 passed to MathHelper.GetBetween are applied to vipLevel - 1, not
            // to vipLevel itself.
            return MathHelper.GetBetween(vipLevel - 1, 0, 14);
        }


        /// <summary>
        /// 根据重置次数计算重置挑战次数花费
        /// </summary>
        /// <param name="times">已重置挑战次数</param>
        /// <returns>重置挑战次数花费</returns>
        public int GetEliteCampaignResetCost(int times)
        {
            // Costs rise in steps: the first reset costs 20, the second and third 40, the fourth
            // and fifth 80.
            switch (times)
            {
                case 0:
                    return 20;
                case 1:
                case 2:
                    return 40;
                case 3:
                case 4:
                    return 80;
                default:
                    // Counts past 4 pay 100 when MathHelper.Between accepts them for 5 and 10, and
                    // 200 otherwise.
                    if (MathHelper.Between(times, 5, 10))
                        return 100;
                    return 200;
            }
        }

        /// <summary>
        /// 初始化等级表
        /// </summary>
        private void InitializeExpTable()
        {
            // Milestone experience values; levels below 5 read the first four entries directly,
            // and higher levels read from the offset index computed below.
            List<int> levelExpList = new List<int> { 0, 50, 100, 150, 200, 600, 1300, 2500, 5500, 10000, 15000, 23000, 30000, 43000, 63000, 90000, 120000, 160000, 220000, 300000, 400000, 500000, 600000, 700000 };
            // Entry 0 is never read, because multiples of 5 take the milestone branch; levels with
            // remainder 1 to 4 use 0.8, 1.7, 2.7 and 3.8.
            List<double> levelRatioList = new List<double> { 5, 0.8, 1.7, 2.7, 3.8 };

            // Reads MaxGamerLevel at call time, so only levels 1 to that value get entries; a
            // later change to the field needs another Initialize.
            for (int level = 1; level <= GlobalVar.MaxGamerLevel; level++)
            {
                int exp = 0;
                if (level < 5)
                {
                    // Levels 1 to 4 map to 0, 50, 100 and 150.
                    exp = levelExpList.Get(level - 1);
                }
                else if (level % 5 == 0)
                {
                    var index = MathHelper.DivideLess(level, 5d) + 3;
                    exp = levelExpList.Get(index);
                }
                else
                {
                    var index = MathHelper.DivideLess(level, 5d) + 3;
                    // Interpolates between two milestones by ratio/5 of the gap; remainder 1 moves
                    // 0.16 of the way and remainder 4 moves 0.76, so the curve is not linear.
                    exp = Convert.ToInt32(levelExpList.Get(index) + (levelExpList.Get(index + 1) - levelExpList.Get(index)) * levelRatioList.Get(level % 5) / 5);
                }

                GamerExpTable.Renew(level, exp);
            }

            // Keys run 1 to 15 only, so VIP level 0 or anything above 15 has no entry.
            VIPExpTable = new Dictionary<int, int>() 
            {
                { 1, 10 },
                { 2, 100 },
                { 3, 300 },
                { 4, 500 },
                { 5, 1000 },
                { 6, 2000 },
                { 7, 3000 },
                { 8, 5000 },
                { 9, 7000 },
                { 10, 10000 },
                { 11, 20000 },
                { 12, 30000 },
                { 13, 50000 },
                { 14, 100000 },
                { 15, 200000 }
            };
        }

        /// <summary>
        /// 获取某个经验类型，某个等级的经验
        /// </summary>
        /// <param name="level">等级</param>
        /// <param name="expType">经验类型</param>
        /// <param name="maxLevel">最大等级</param>
        /// <returns>经验值</returns>
        public int GetLevelExp(int level, ExpType expType = ExpType.Gamer, CurveValue curve = null, int maxLevel = 100)
        {
            // Stays null for the Curve and Skill branches, because both return before the table
            // lookup.
            Dictionary<int, int> table = null;
            switch (expType)
            {
                case ExpType.Curve:
                    // Levels at or below 0 return 0 before the curve is evaluated.
                    if (level <= 0) return 0;
                    // Progress is (level - 1) / 99 in float division, so level 1 yields BaseValue
                    // and level 100 yields MaxValue * 10000 when CurveRatio is positive. maxLevel
                    // is ignored here.
                    return (int)(curve.BaseValue + (curve.MaxValue * 10000 - curve.BaseValue) * Math.Pow((double)((level - 1) / 99f), curve.CurveRatio));
                case ExpType.Skill:
                    // Only this branch passes maxLevel on.
                    return curve.GetCurveValue(level, maxLevel);
                case ExpType.Gamer:
                    table = GamerExpTable;
                    break;
                case ExpType.VIP:
                    table = VIPExpTable;
                    break;
                default:
                    // -1 marks an unsupported type; the missing-key case below uses the same
                    // value.
                    return -1;
            }

            // Missing levels return -1 rather than throwing, e.g. gamer level 0 or VIP level 0.
            if (!table.ContainsKey(level))
                return -1;
            return table[level];
        }

        /// <summary>
        /// 计算商店单次刷新的花费
        /// </summary>
        /// <param name="shop">商店</param>
        /// <returns>花费值</returns>
        public int GetShopRefreshChance(Shop shop)
        {
            // For example, RefreshValue 12 and RefreshFactor 10 give (120 - 100) * 10 = 200; a
            // product under 100 gives a negative result.
            double chance = (shop.RefreshValue * shop.Data.RefreshFactor - 100d) * 10;
            // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to the
            // even neighbour.
            return Convert.ToInt32(chance);
        }

        /// <summary>
        /// 计算最大体力
        /// </summary>
        /// <param name="level">等级</param>
        /// <returns>对应等级的最大体力</returns>
        public int GetMaxEnergy(int level)
        {
            // Level 30 gives 100.
            return level + 70;
        }

        /// <summary>
        /// 计算玩家每日聊天次数
        /// </summary>
        /// <param name="vipLevel">玩家vip等级</param>
        /// <returns>每日聊天次数</returns>
        public int GetMaxDailyChatTimes(int vipLevel)
        {
            // vipLevel does not affect the result.
            return 10;
        }

        public int GetMaxHeroSlotNumber(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    return 200;
                default:
                    return 400;
            }
        }

        /// <summary>
        /// Levels 0 to 14 return vipLevel + 1; every other value returns 16.
        /// </summary>
        public int GetDailyBuyEnergyTimes(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 3;
                case 3:
                    return 4;
                case 4:
                    return 5;
                case 5:
                    return 6;
                case 6:
                    return 7;
                case 7:
                    return 8;
                case 8:
                    return 9;
                case 9:
                    return 10;
                case 10:
                    return 11;
                case 11:
                    return 12;
                case 12:
                    return 13;
                case 13:
                    return 14;
                case 14:
                    return 15;
                default:
                    return 16;
            }
        }

        /// <summary>
        /// times is the count of purchases already made, so the third purchase (times 2) still
        /// costs 50, and any count from 16 up costs 2000.
        /// </summary>
        public int GetDailyBuyEnergyCost(int times)
        {
            switch (times)
            {
                case 0:
                case 1:
                case 2:
                    return 50;
                case 3:
                case 4:
                    return 100;
                case 5:
                case 6:
                    return 200;
                case 7:
                case 8:
                    return 300;
                case 9:
                case 10:
                    return 500;
                case 11:
                    return 700;
                case 12:
                case 13:
                    return 1000;
                case 14:
                case 15:
                    return 1500;
                case 16:
                default:
                    return 2000;
            }
        }

        public int GetDailyBuyMoneyTimes(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                    return 1;
                case 1:
                    return 5;
                case 2:
                    return 20;
                case 3:
                    return 30;
                case 4:
                    return 40;
                case 5:
                    return 50;
                case 6:
                    return 60;
                case 7:
                    return 70;
                case 8:
                    return 80;
                case 9:
                    return 90;
                case 10:
                    return 100;
                case 11:
                    return 120;
                case 12:
                    return 150;
                case 13:
                    return 200;
                case 14:
                    return 250;
                default:
                    return 300;
            }
        }

        /// <summary>
        /// Price tiers: purchase 0 costs 10, purchases 1-3 cost 20, 4-9 cost 40, and 10 onward cost
        /// 100.
        /// </summary>
        public int GetDailyBuyMoneyCost(int times)
        {
            switch (times)
            {
                case 0:
                    return 10;
                case 1:
                case 2:
                case 3:
                    return 20;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return 40;
                default:
                    return 100;
            }
        }

        /// <summary>
        /// Returns how many purchases the next batch may contain. Each per-case cap stops the batch
        /// at the next price-tier boundary of GetDailyBuyMoneyCost (1, 4, 10), so a batch never
        /// mixes prices. For example, times 5 allows up to 5, which ends at 10. Past 10, batches
        /// are up to 10 long.
        /// </summary>
        public int GetDailyLeftTime(int times, int vipLevel)
        {
            var maxTimes = GetDailyBuyMoneyTimes(vipLevel);
            // Can be zero or negative when times has reached the VIP allowance; the batch loops
            // then run no iterations.
            var leftFreeTimes = maxTimes - times;

            switch (times)
            {
                case 0:
                    return Math.Min(leftFreeTimes, 1);
                case 1:
                    return Math.Min(leftFreeTimes, 3);
                case 2:
                    return Math.Min(leftFreeTimes, 2);
                case 3:
                    return Math.Min(leftFreeTimes, 1);
                case 4:
                    return Math.Min(leftFreeTimes, 6);
                case 5:
                    return Math.Min(leftFreeTimes, 5);
                case 6:
                    return Math.Min(leftFreeTimes, 4);
                case 7:
                    return Math.Min(leftFreeTimes, 3);
                case 8:
                    return Math.Min(leftFreeTimes, 2);
                case 9:
                    return Math.Min(leftFreeTimes, 1);
                default:
                    return Math.Min(leftFreeTimes, 10);
            }
        }

        /// <summary>
        /// The multiplier grows by 0.5 per earlier purchase, e.g. 0.95 on the first purchase and
        /// 1.45 on the second.
        /// </summary>
        public int GetDailyBuyMoneyValue(int gamerLevel, int times)
        {
            // The base of 5000 plus 200 per level (15000 at level 50) is scaled by the fractional
            // multiplier, and the product becomes a whole number.
            return ((gamerLevel * 200 + 5000) * (0.95 + times * 0.5)).ToInt();
        }

        /// <summary>
        /// Sums the single-purchase prices across the batch from GetDailyLeftTime. For example,
        /// times 4 at VIP 10 (allowance 100) gives a batch of 6 at 40 each, totalling 240.
        /// </summary>
        public int GetBuyMoneySerialCost(int times, int vipLevel)
        {
            var leftFreeTime = GetDailyLeftTime(times, vipLevel);
            int cost = 0;
            for (int i = 0; i < leftFreeTime; i++)
            {
                cost = cost + GetDailyBuyMoneyCost(times + i);
            }
            return cost;
        }

        /// <summary>
        /// Mirrors GetBuyMoneySerialCost over the same batch, but sums amounts received, each
        /// computed with its own purchase index.
        /// </summary>
        public int GetBuyMoneySerialValue(int gamerLevel, int times, int vipLevel)
        {
            var leftFreeTime = GetDailyLeftTime(times, vipLevel);
            int value = 0;
            for (int i = 0; i < leftFreeTime; i++)
            {
                value = value + GetDailyBuyMoneyValue(gamerLevel, times + i);
            }
            return value;
        }

        /// <summary>
        /// Adds energy for each level reached. Levels up to 10 add their own number, and later
        /// levels add twice it. For example, 9 to 12 gives 10 + 22 + 24 = 56, and toLevel at or
        /// below fromLevel gives 0.
        /// </summary>
        public int GetGamerLevelUpRestoreEnergy(int fromLevel, int toLevel)
        {
            var levelDiff = toLevel - fromLevel;

            int restoreEnergy = 0;
            for (int i = 1; i <= levelDiff; i++)
            {
                var cLevel = fromLevel + i;
                if (cLevel <= 10)
                {
                    restoreEnergy += cLevel;
                }
                else
                {
                    restoreEnergy += cLevel * 2;
                }
            }
            return restoreEnergy;
        }

        public int CalculateEnergy(DateTime endDate, DateTime startDate, int maxEnergy)
        {

            // Elapsed whole minutes, rounded by Convert.ToInt32.
            var duration = Convert.ToInt32((endDate - startDate).TotalMinutes);
            // EnergyRestoreDuration / 60 is integer division; the default 360 gives 6 minutes per
            // point, and the result is capped at maxEnergy.
            var energy = Math.Min(MathHelper.DivideMore(duration, GlobalVar.EnergyRestoreDuration / 60), maxEnergy);
            return energy;
        }

        /// <summary>
        /// Indexes 0 and 3 both return 300; unlisted indexes return 0.
        /// </summary>
        public int GetRMB(int rmbIndex)
        {
            switch (rmbIndex)
            {
                case 0:
                    return 300;
                case 1:
                    return 60;
                case 2:
                    return 120;
                case 3:
                    return 300;
                case 4:
                    return 980;
                case 5:
                    return 1980;
                case 6:
                    return 3280;
                case 7:
                    return 6480;
                case 8:
                    return 11980;
                default:
                    return 0;
            }
        }

        public int GetPayAmount(int rmbIndex)
        {
            switch (rmbIndex)
            {
                case 0:
                    return 25;
                default:
                    // Integer division, e.g. index 5 gives 1980 / 10 = 198; index 0 is overridden
                    // to 25 instead of 30.
                    return GetRMB(rmbIndex) / 10;
            }
        }

        /// <summary>
        /// Cases 12-14 share the default, so every level from 12 up returns 2.
        /// </summary>
        public int GetLegendResetTime(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                    return 1;
                case 12:
                case 13:
                case 14:
                default:
                    return 2;
            }
        }

        public int GetHeroMaxLevel(int heroID, int mobID, int powerLevel)
        {
            HeroSource hero = SourceCache<HeroSource>.GetSource(heroID);
            MobSource mob = SourceCache<MobSource>.GetSource(mobID);

            // Falls back to the mob's MaxLevel when the hero lookup gives null or a non-positive
            // NormalMaxLevel; mob is only read in that fallback.
            int normalMaxLevel = hero != null ? hero.NormalMaxLevel : 0;
            if (normalMaxLevel <= 0)
                normalMaxLevel = mob.MaxLevel;

            // Each power level adds 10, e.g. base 60 with powerLevel 2 gives 80.
            return normalMaxLevel + powerLevel * 10;
        }

        /// <summary>
        /// gamerLevel is not used; stars 1-4 give star + 1, and 5 stars gives 7.
        /// </summary>
        public int GetHeroMaxRank(int heroStarLevel, int gamerLevel)
        {
            var rank = heroStarLevel + 1;

            if (heroStarLevel == 5)
                rank++;

            return rank;
        }

        /// <summary>
        /// Totals the attributes of equipment for this rank and every lower rank, by recursion down
        /// to rank 1. Each rank's total is cached, so a repeat call returns the same list instance.
        /// A caller that modifies the returned list changes what later calls see.
        /// </summary>
        public List<AttributeValue> GetHeroAttributeList(int heroID, int rank)
        {
            var cid = string.Format("{0}:{1}", heroID, rank);
            if (heroAttributeTable.ContainsKey(cid))
                return heroAttributeTable.Get(cid);

            var attributeList = new List<AttributeValue>();

            HeroSource heroSource = SourceCache<HeroSource>.GetSource(heroID);


            var equipList = heroSource.RankEquipList.Where(re => re.Rank == rank).Select(re => re.Data).ToList();
            foreach (var equip in equipList)
            {
                AttributeHelper.Combine(attributeList, equip.AttributeTable);

            }

            if (rank > 1)
            {
                // The recursion fills the cache for lower ranks before this rank is added, so the
                // keys never collide.
                AttributeHelper.Combine(attributeList, GetHeroAttributeList(heroID, rank - 1));
            }

            heroAttributeTable.Add(cid, attributeList);
            return attributeList;
        }

        /// <summary>
        /// hero is unused; each material costs FeedExp / 10 in integer division plus 1000 per star,
        /// e.g. FeedExp 500 at 3 stars gives 3050.
        /// </summary>
        public int GetHeroMergeCost(Hero hero, List<Hero> materialList)
        {
            int cost = 0;

            foreach (Hero h in materialList)
            {
                cost += h.Data.FeedExp / 10 + h.Data.StarLevel * 1000;
            }

            return cost;
        }

        public int GetHeroMergeExp(List<Hero> materialList)
        {
            int exp = 0;

            foreach (Hero h in materialList)
            {
                exp += GerHeroMergeExp(h);
            }

            return exp;
        }

        /// <summary>
        /// Experience a material contributes scales with its level, e.g. FeedExp 40 at level 5
        /// gives 200.
        /// </summary>
        public int GerHeroMergeExp(Hero hero)
        {
            return hero.Data.FeedExp * hero.Level;
        }

        /// <summary>
        /// Counts levels while the combined experience strictly exceeds the curve value for the
        /// next level checked. The count is not capped by MaxLevel. For example, curve values 1000,
        /// 1500 and 2100 for levels 5-7, with 1600 total experience at level 5, give 2.
        /// </summary>
        public int GetHeroMergeIncreaseLevel(Hero hero, int gainExp)
        {
            int increaseLevel = 0;
            int totalExp = hero.Exp + gainExp;

            int currentLevelExp = Calculation.Instance().GetLevelExp(hero.Level, ExpType.Curve, hero.Data.ExpCurve, hero.MaxLevel);
            while (totalExp > currentLevelExp)
            {
                increaseLevel++;
                currentLevelExp = Calculation.Instance().GetLevelExp(hero.Level + increaseLevel, ExpType.Curve, hero.Data.ExpCurve, hero.MaxLevel);
            }

            return increaseLevel;
        }

        /// <summary>
        /// Same per-material formula as GetHeroMergeCost, applied to HeroSource entries instead of
        /// owned heroes.
        /// </summary>
        public int GetHeroEvolveCost(Hero hero, List<HeroSource> materialList)
        {
            int cost = 0;

            foreach (HeroSource id in materialList)
            {
                cost += id.FeedExp / 10 + id.StarLevel * 1000;
            }

            return cost;
        }

        public int GetHeroEvolveRMBCost(Hero hero, List<HeroSource> materialList)
        {
            // Experience still missing to reach the curve value at MaxLevel.
            var heroExp = Calculation.Instance().GetLevelExp(hero.MaxLevel, ExpType.Curve, hero.Data.ExpCurve, hero.MaxLevel) - hero.Exp;
            // The square root keeps large gaps affordable, e.g. 10000 missing experience costs
            // 100; a non-positive gap costs nothing.
            var cost = heroExp > 0 ? Convert.ToInt32(Math.Sqrt(heroExp)) : 0;
            foreach (HeroSource id in materialList)
            {
                // Star levels outside 1-5 add no surcharge.
                switch (id.StarLevel)
                {
                    case 1:
                        cost += 50;
                        break;
                    case 2:
                        cost += 100;
                        break;
                    case 3:
                        cost += 400;
                        break;
                    case 4:
                        cost += 1000;
                        break;
                    case 5:
                        cost += 2500;
                        break;
                }
            }

            return cost;
        }

        /// <summary>
        /// Cases 13-15 share the default, so VIP 13 and above allow 3 stars; levels below 7 allow
        /// 0.
        /// </summary>
        public int GetMaxEvolveRMBHeroStarLevel(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    return 0;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    return 2;
                case 13:
                case 14:
                case 15:
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Only 4-star heroes get the lower price; every other star level, including 1-3, pays
        /// 200000.
        /// </summary>
        public int GetHeroPowerUpCost(Hero hero)
        {
            switch (hero.Data.StarLevel)
            {
                case 4:
                    return 100000;
                case 5:
                default:
                    return 200000;
            }
        }

        /// <summary>
        /// As with the power-up cost, only 4-star heroes get 2; every other star level gets 5.
        /// </summary>
        public int GetHeroMaxPowerLevel(Hero hero)
        {
            switch (hero.Data.StarLevel)
            {
                case 4:
                    return 2;
                case 5:
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Both parameters are unused; the limit is always 5.
        /// </summary>
        public int GetFormationGroupMaxNumber(int gamerLevel, int vipLevel)
        {
            return 5;
        }

        /// <summary>
        /// Gamer level 40 and above gives 2 columns, 10-39 gives 1, and below 10 gives 0.
        /// </summary>
        public int GetFormationMaxColumn(int gamerLevel)
        {
            if (gamerLevel >= 40)
            {
                return 2;
            }
            if (gamerLevel >= 10)
            {
                return 1;
            }
            return 0;
        }

        public int GetFormationHeroMaxNumber(int gamerLevel)
        {
            return 5;
        }

        /// <summary>
        /// For example, a level 2 skill with 3 materials costs 3 * 1000 * 3 = 9000.
        /// </summary>
        public int GetHeroUpgradeSkillCost(MobSkill skill, int materialCount)
        {
            return (skill.Level + 1) * 1000 * materialCount;
        }

        /// <summary>
        /// A material that has the same skill gives (star - 1)^2 + curveValue / 2 + 1, where
        /// curveValue / 2 is integer division; for example, 4 stars with curve value 9 gives 9 + 4
        /// + 1 = 14. Materials without it give their flat SkillExp.
        /// </summary>
        public int GetHeroUpgradeSkillExp(List<Hero> materialList, int skillID)
        {
            double sumExp = 0;
            foreach (var hero in materialList)
            {
                var s = HeroHelper.GetSkill(hero, skillID);
                if (s != null)
                {
                    var curveValue = s.Data.ExpCurve.GetCurveValue(s.Level, s.MaxLevel);
                    sumExp = sumExp + Math.Pow(hero.Data.StarLevel - 1, 2) + curveValue / 2 + 1;
                }
                else
                {
                    sumExp = sumExp + hero.Data.SkillExp;
                }

            }
            return sumExp.ToInt();
        }

        public int CalculateHeroPower(Hero hero)
        {
            // A null hero scores 0.
            if (hero == null)
            {
                return 0;
            }

            int maxHitPoint = HeroHelper.GetAttributeValue(hero, AttributeType.MaxHitPoint);
            int physicalAttack = HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalAttack);
            int physicalDefense = HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalDefense);
            int spellAttack = HeroHelper.GetAttributeValue(hero, AttributeType.SpellAttack);
            int spellDefense = HeroHelper.GetAttributeValue(hero, AttributeType.SpellDefense);
            int dodgeChance = HeroHelper.GetAttributeValue(hero, AttributeType.DodgeChance);
            int criticalChance = HeroHelper.GetAttributeValue(hero, AttributeType.CriticalChance);
            int hitChance = HeroHelper.GetAttributeValue(hero, AttributeType.HitChance);
            int physicalPenetration = HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalPenetration);
            int spellPenetration = HeroHelper.GetAttributeValue(hero, AttributeType.SpellPenetration);
            int healingRatio = HeroHelper.GetAttributeValue(hero, AttributeType.HealingRatio);
            var skillList = HeroHelper.GetSkillList(hero);

            double sum = 0;
            // Defensive part: physical survivability grows as dodge approaches 95, spell
            // survivability is weighted 0.5 per hit point, and healing adds 0.6 per point.
            sum += 50 * maxHitPoint * (1 + physicalDefense / 100.0) / (95 - dodgeChance) + 0.5 * maxHitPoint * (1 + spellDefense / 100.0) + healingRatio * 0.6;
            // Offensive part: crit adds 0.5% and hit 0.25% per point, and penetration 1% per
            // point, on a base of 12 per attack point.
            sum += physicalAttack * 12 * (100 + criticalChance * 0.5) / 100 * (100 + hitChance * 0.25) / 100 * (1 + physicalPenetration / 100.0);

            foreach (var skill in skillList)
            {
                switch (skill.Data.Type)
                {
                    case SkillType.Normal:
                        // A level 1 skill with spell attack 100 and no penetration adds (750 +
                        // 750) * 1 * 1.0 = 1500.
                        sum += (spellAttack * 7.5 + 750) * (1 + spellPenetration / 100.0) * (0.8 + 0.2 * skill.Level);
                        break;
                    case SkillType.Passive:
                        sum += (0.8 + 0.2 * skill.Level) * 750;
                        break;
                    // Skill types not listed add nothing.
                    case SkillType.Leader:
                        sum += 888;
                        break;
                }
            }

            // The total is scaled down by 5 and rounded by Convert.ToInt32.
            return Convert.ToInt32(sum / 5);
        }

        public int GetItemSellPrice(ItemSource item, int number)
        {
            // Pays half the total, e.g. price 15 for 3 items gives 22.5, which Convert.ToInt32
            // rounds to even: 22.
            int price = Convert.ToInt32(item.Price * number / 2.0);
            return price;
        }

        public int GetQuestRewardMoney(int questLevel)
        {
            // The value is rounded to whole hundreds, with halves going up. For example, level 3
            // gives 330, which becomes 300, and level 5 gives 750, which becomes 800.
            var money = Math.Round((questLevel * questLevel * 20 + questLevel * 50) / 100.0, 0, MidpointRounding.AwayFromZero) * 100;
            return Convert.ToInt32(money);
        }

        public int GetDailyQuestLevel(int gamerLevel)
        {
            return MathHelper.DivideLess(gamerLevel, 10) * 10;
        }

        /// <summary>
        /// Two VIP levels share each step up to 13; level 14 gets 8, and 15 and above get 10.
        /// </summary>
        public int GetBlackMarketStackNumber(int vipLevel)
        {
            switch (vipLevel)
            {
                case 0:
                case 1:
                    return 1;
                case 2:
                case 3:
                    return 2;
                case 4:
                case 5:
                    return 3;
                case 6:
                case 7:
                    return 4;
                case 8:
                case 9:
                    return 5;
                case 10:
                case 11:
                    return 6;
                case 12:
                case 13:
                    return 7;
                case 14:
                    return 8;
                case 15:
                default:
                    return 10;
            }
        }


        public int GetShopRefreshPrice(Shop shop)
        {
            // The price table comes from the shop's data, indexed by refreshes already made today.
            return shop.Data.GetRefreshPrice(shop.DailyRefreshTimes);
        }

        /// <summary>
        /// These levels duplicate GlobalVar's TowerDifficulty*RequireLevel fields but are written
        /// here as literals, so the two must be changed together; unknown difficulties use the Easy
        /// value.
        /// </summary>
        public int GetRequireLevel(TowerDifficulty difficulty)
        {
            switch (difficulty)
            {
                case TowerDifficulty.Easy:
                    return 21;
                case TowerDifficulty.Normal:
                    return 31;
                case TowerDifficulty.Hard:
                    return 41;
                default:
                    return 21;
            }
        }

        public int GetMaxTowerResetTimes(int vipLevel)
        {
            // Levels 9 and below get 1 reset, and 10 and above get 2.
            if (vipLevel <= 9)
            {
                return 1;
            }
            return 2;
        }
    }
}
