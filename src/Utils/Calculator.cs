/*
 * Static formulas for scores, level-weighted resource losses, protection time and search cost.
 * Also checks hero evolution and item forge materials against LocalCache.Gamer's heroes and items.
 * getRate supplies the level multiplier for both rest calculations, and checkHeroEvoMaterial
 * builds on getHeroEvoMaterial.
 */
using System.Collections.Generic;
using UnityEngine;
using model;
using model.hero;
using COTK.Helpers;
using DrasaNia.Framework;
using CYMEZO.Game;


namespace utils
{
    public struct heroEvoData
    {
        public int heroID;
        public bool isAvaliable;

        public heroEvoData(int heroID, bool isAvaliable)
        {
            this.heroID = heroID;
            this.isAvaliable = isAvaliable;
        }
    }

    /// <summary>
    /// this class is to calculate value that are used often
    /// mostly calculated with battle unit
    /// </summary>
    public class Calculator
    {
        public static int getWinScore(int atkerScore, int victimScore)
        { 
            // The score difference is divided by 25 and rounded up. For example, 1000 vs 900 gives
            // 25 + 4 = 29, and 900 vs 1000 gives 25 + (-4) = 21.
            return (int)(25 + Mathf.Ceil((atkerScore - victimScore) / 25f));
        }

        public static int getLoseScore(int atkerScore, int victimScore)
        {
            // Same formula with the two scores swapped.
            return (int)(25 + Mathf.Ceil((victimScore - atkerScore) / 25f));
        }

        /// <summary>
        /// Differences from -5 to 5 keep rate 1. 6 to 10 give 1.25, 11 and above give 1.5, -6 to
        /// -10 give 0.5, and -11 and below give 0.25.
        /// </summary>
        public static float getRate(int levelDelta)
        {
            if (levelDelta >= 6 && levelDelta <= 10)
            {
                return 1.25f + 0f;
            }
            if (levelDelta >= 11)
            {
                return 1.5f + 0f;
            }
            if (levelDelta <= -6 && levelDelta >= -10)
            {
                return 0.5f;
            }
            if (levelDelta <= -11)
            {
                return 0.25f;
            }
            return 1f;
        }

        public static int calculateFactoryRest(int origin, int levelDelta, float damagePercent)
        {
            // The loss is origin times (1 - damagePercent) times 0.5 times the rate, truncated.
            // For example, origin 1000, damagePercent 0.6 and delta 8 give 1000 -
            // (int)(1000*0.4*0.5*1.25) = 750.
            return origin - (int)(origin * (1f - damagePercent) * 0.5f * getRate(levelDelta));
        }

        public static int calculateContainerRest(int origin, int levelDelta, float damagePercent)
        {
            return origin - (int)(origin * (1f - damagePercent) * 0.3f * getRate(levelDelta));
        }

        public static int calculateProtectTime(int protectHour)
        {
            // Converts to whole days by integer division; only 1, 2 and 7 days map to a value. For
            // example, 47 hours is 1 day and gives 100, while 72 hours gives 0.
            var iProtect = protectHour / 24;
            switch (iProtect)
            {
                case 1:
                    return 100;
                case 2:
                    return 150;
                case 7:
                    return 250;
                default:
                    return 0;
            }
        }


        public static ResourceCost calculateSearchCost(int baseLevel)
        {
            return new ResourceCost(GameResource.WOOD, 50 + baseLevel * 50);
        }

        public static List<heroEvoData> getHeroEvoMaterial(HeroContainer hero)
        {
            var result = new List<heroEvoData>();
            var materialIDs = hero.Hero.Data.EvolveMaterialList;
            // Works on a copy so each matched hero is removed once and can't satisfy two entries
            // with the same ID.
            var candidates = new List<HeroContainer>(LocalCache.Gamer.HeroList);
            foreach (var heroID in materialIDs)
            {
                var available = false;
                // candiIndex holds the matched hero itself, not an index.
                var candiIndex = candidates.Find(h => h.Hero.Data.HeroID == heroID);
                if (candiIndex != null)
                {
                    candidates.Remove(candiIndex);
                    available = true;
                }
                var data = new heroEvoData(heroID, available);
                result.Add(data);
            }
            return result;
        }

        public static bool checkHeroEvoMaterial(HeroContainer hero)
        {
            if (!hero.Hero.CanEvolve)
            {
                return false;
            }
            var evoData = getHeroEvoMaterial(hero);
            foreach (var ed in evoData)
            {
                if (!ed.isAvaliable)
                {
                    return false;
                }
            }
            return true;
        }

        //这里返回已经满足的材料集合数量
        public static int checkItemForgeMaterial(Item item)
        {
            var reaList = item.Data.ForgeReagentList;
            int enough = 0;
            foreach (var reagent in reaList)
            {
                var it = ItemHelper.getItem(LocalCache.Gamer, reagent.ItemID);
                var num = ItemHelper.getItemsNum(LocalCache.Gamer, reagent.ItemID);
                var need = ItemHelper.getReagentItemsNum(LocalCache.Gamer, item.Data, reagent.ItemID);
                if (it == null || need > num)
                {
                    // Stops at the first unmet reagent and returns how many were met before it. -1
                    // means every reagent is met; an empty list also gives -1.
                    return enough;
                }
                enough++;
            }
            return -1;
        }

        //计算某个编队对象的战斗力
        public static int calculatorFormationPower(List<HeroContainer> heroList)
        {
            int result = 0;
            foreach (var item in heroList)
            {
                result += Calculation.Instance().CalculateHeroPower(item.Hero);
            }
            return result;
        }
    }
}
