/*
 * Converts resource amounts and durations into gem costs by piecewise linear interpolation between
 * fixed breakpoints. GetGemForResource is the entry point for resources: gems pass through
 * unchanged, gold uses the currency curve and every other type uses the normal resource curve.
 * Durations go through a four-point time curve, and hero regeneration multiplies that result by
 * five. In every curve a segment's step is computed with integer division before the floating
 * division. Amounts past the last breakpoint keep following the final segment's slope with no cap.
 */
using model;
using System;
using CYMEZO.Game;
using utils;

/// <summary>
/// 用来计算具体的资源数量或时间需要多少钻石
/// 计算规则：按所在档位区间线性换算钻石数量
/// </summary>
public class GemCalculator
{
    public GemCalculator()
    {
    }

    /**
     * 通用资源类型如木材、食物
     */
    static private int GetGemForNormalResource(int resources)
    {
        // 计算钻石数量的计算将会是：
        // 100 -> 1
        // 1000 -> 5
        // 10000 -> 25
        // 100000 -> 125
        // 1000000 -> 600
        // 10000000 -> 3000

        int[] resourceDots = { 100, 1000, 10000, 100000, 1000000, 10000000};
        int[] gemDots = { 1, 5, 25, 125, 600, 3000 };
        int dotCounts = 6;

        if(resources < 0) 
        {
            return 0;
        }

        if(resources == 0) 
        {
            return 0;
        }

        // Any amount from 1 to 100 costs the first breakpoint's 1 gem.
        if(resources <= resourceDots[0]) 
        {
            return gemDots[0];
        }

        // The loop covers the segments that end at 1000 through 1000000 (i = 1..4), and larger
        // amounts fall through to the last segment. Example for 550: the step is (1000-100)/(5-1)
        // = 225 after integer division, so the cost is floor(450/225 + 1) = 3.
        for(int i = 1; i < dotCounts - 1; i++) {
            if(resources <= resourceDots[i]) {
                //按照当前区域的增值算法进行
                return  (int)Math.Floor( 
                        ((double)(resources - resourceDots[i-1])) / 
                        ((double)((resourceDots[i] - resourceDots[i - 1]) / (gemDots[i] - gemDots[i - 1]))) 
                        + gemDots[i - 1]);
            }
        }

        // The last segment uses a step of 9000000/2400 = 3750 and also extrapolates past 10000000.
        // For example, 20000000 gives floor(19000000/3750 + 600) = 5666.
        return (int)Math.Floor(
                ((double)(resources - resourceDots[dotCounts - 2])) / 
                ((double)((resourceDots[dotCounts - 1] - resourceDots[dotCounts - 2]) / (gemDots[dotCounts - 1] - gemDots[dotCounts - 2]))) 
                + gemDots[dotCounts - 2]);
    }

    /**
     * 货币类型资源如金币
     */
    static private int GetGemForSpResource(int resources)
    {
        // 计算钻石数量的计算将会是：
        // 1 -> 1
        // 10 -> 5
        // 100 -> 25
        // 1000 -> 125
        // 10000 -> 600
        // 100000 -> 3000

        int[] resourceDots = { 1, 10, 100, 1000, 10000, 100000 };
        int[] gemDots = { 1, 5, 25, 125, 600, 3000 };
        int dotCounts = 6;

        if(resources < 0) 
        {
            return 0;
        }

        if(resources == 0) 
        {
            return 0;
        }

        if(resources <= resourceDots[0]) 
        {
            return gemDots[0];
        }

        // The same interpolation runs on the currency breakpoints, where integer division coarsens
        // the small steps. The first segment's step is 9/4 = 2, so 5 gold gives floor(4/2 + 1) = 3
        // and 10 gold gives floor(9/2 + 1) = 5.
        for(int i = 1; i < dotCounts - 1; i++) {
            if(resources <= resourceDots[i]) {
                //按照当前区域的增值算法进行
                return  (int)Math.Floor( 
                        ((double)(resources - resourceDots[i-1])) / 
                        ((double)((resourceDots[i] - resourceDots[i - 1]) / (gemDots[i] - gemDots[i - 1]))) 
                        + gemDots[i - 1]);
            }
        }

        // Amounts above 10000 use a step of 90000/2400 = 37 and keep rising past 100000 without a
        // cap.
        return (int)Math.Floor(
                ((double)(resources - resourceDots[dotCounts - 2])) / 
                ((double)((resourceDots[dotCounts - 1] - resourceDots[dotCounts - 2]) / (gemDots[dotCounts - 1] - gemDots[dotCounts - 2]))) 
                + gemDots[dotCounts - 2]);
    }

    static public int GetGemForResource(ResourceCost r)
    {
        // Non-positive costs return 0 before any type dispatch.
        if (r.getCost() <= 0)
            return 0;

        int gemCount = 0;
        // A gem cost is already in gems, so it is returned unchanged.
        if(r.getType() == GameResource.GEM) 
        {
            return r.getCost();
        } else if(r.getType() == GameResource.GOLD) 
        {
            gemCount = GetGemForSpResource(r.getCost());
        } else 
        {
            gemCount = GetGemForNormalResource(r.getCost());
        }

        return gemCount;
    }

    /**
     * 根据时间来计算钻石的数量
     */
    static private int GetGemForTime(int time)
    {
        // 计算钻石数量的计算将会是：
        // 1分钟 -> 1
        // 1小时 -> 20
        // 1天 -> 260
        // 7天 -> 1000
        int[] timeBounds = { 60, 3600, 86400, 604800};
        int[] gemDots = { 1, 20, 260, 1000 };
        int dotCount = 4;
        int result = 0;

        int resources = time;

        // Time is in seconds: the bounds 60, 3600, 86400 and 604800 are a minute, an hour, a day
        // and a week.
        if(resources < 0) 
        {
            result = 0;
        } else if(resources == 0) 
        {
            result = 0;
        } else if(resources <= timeBounds[0]) 
        {
            // Any duration up to one minute costs 1.
            result = 1;
        } else if(resources <= timeBounds[1]) 
        {
           // After integer division the steps are 3540/19 = 186, 82800/240 = 345 and 518400/740 =
           // 700 seconds per gem. For example, 1860 seconds gives floor(1800/186 + 1) = 10.
           result  = (int)Math.Floor( 
                (double)(
                    (resources - timeBounds[0]) / 
                    ((double)((timeBounds[1] - timeBounds[0]) / (gemDots[1] - gemDots[0]))) 
                    + gemDots[0])) ;
        } else if(resources <= timeBounds[2]) 
        {
            result = (int)Math.Floor( 
                (double)(
                    (resources - timeBounds[1]) / 
                    ((double)((timeBounds[2] - timeBounds[1]) / (gemDots[2] - gemDots[1]))) 
                    + gemDots[1])) ;
        } else 
        {
            // Beyond a week the day-to-week slope continues without a cap.
            result = (int)Math.Floor( 
                (double)(
                    (resources - timeBounds[2]) / 
                    ((double)((timeBounds[3] - timeBounds[2]) / (gemDots[3] - gemDots[2]))) 
                    + gemDots[2])) ;
        }

        return result;
    }

    /**
     * 根据英雄的体力回复时间计算需要的钻石数量，5倍
     */
    static public int GetGemForHeroRegenTime(float time)
    {
        if(time <= 0)
            return 0;

        // The float is truncated to whole seconds first. For example, 90.7 becomes 90, which costs
        // floor(30/186 + 1) = 1, so the result is 5.
        var gem = GemCalculator.GetGemForTime((int)time);
        return gem * 5;
    }

    static public int GetGemForTavernCapacity()
    {
        return 0;
    }

    static public int GetGemForRecoverEnergy()
    {
        return 0;
    }

    static public int GetGemForResetArenaEnergy()
    {
        return 0;
    }

    static public int GetGemForRefreshArena()
    {
        return 0;
    }
}
