/*
 * Static extension helpers over the locally cached player and special-activity data. They read and
 * change player values, and they count the rewards a player can claim in each activity, usually 0
 * or 1, with the progress counter giving a number. Activity IDs come from fixed integer lists, and
 * the named accessors pick fixed positions in those lists, so reordering a list changes what each
 * accessor returns. Most methods read LocalCache.Gamer, LocalCache.SpecialActivityList and the
 * SourceCache tables directly, so these must be loaded first. HeroPowerUnit at the end pairs a
 * Guid with a power value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using COTK.Utils;
using CYMEZO.Game;
using CYMEZO.UIData;
using CYMEZO;
using DrasaNia.Framework;

public static class GamerHelper
{
    #region 用户数值类主要方法
    /// <summary>
    /// 读取用户数值
    /// </summary>
    /// <param name="valueType">数值类型,如Money</param>
    /// <returns>读取后的数值,不存在则返回0</returns>
    public static int GetGameValue(this LocalGamer gamer, GameValueType valueType)
    {
        return GameValueHelper.Get(gamer.ValueList, valueType);
    }

    /// <summary>
    /// 更新用户数值
    /// </summary>
    /// <param name="valueType">数值类型,如Money</param>
    /// <param name="changeValue">变化数值,可以是正负</param>
    public static void ChangeGameValue(this LocalGamer gamer, GameValueType valueType, int changeValue)
    {
        // Money, RMB and RMBTradable are left unchanged, and Energy goes through the gamer's
        // Energy property. Any other type is adjusted in place only if ValueList already has an
        // entry for it, so a type missing from the list is not created and the change is lost.
        switch (valueType)
        {
            case GameValueType.Money:
            case GameValueType.RMB:
            case GameValueType.RMBTradable:
                break;
            case GameValueType.Energy:
                gamer.Energy += changeValue;
                break;
            default:
                // Find takes the first entry of this type, so any later duplicate entries keep
                // their old value.
                GameValue value = gamer.ValueList.Find(v => v.Type == valueType);
                if (value != null)
                {
                    value.Value += changeValue;
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 获得玩家可领取的抽卡活动奖励
    /// </summary>
    public static List<SpecialActivityGroup> getActivityReward(this LocalGamer gamer)
    {
        List<SpecialActivityGroup> sr = new List<SpecialActivityGroup>();
        // If any cache is not loaded, the result is an empty list rather than null.
        if (LocalCache.SpecialActivityList == null || LocalCache.Gamer == null || LocalCache.Gamer.RewardList == null)
        {
            return sr;
        }

        // Activities whose IDs are in the fixed groups (7, 8, 10, 17, 9, 14, 15, 16 and 21) are
        // removed here, so only the other cached activities are scanned.
        List<int> searchList = getAllSPActivityIDGroup();
        List<SpecialActivity> waitDealList = LocalCache.SpecialActivityList.ToList();
        waitDealList = waitDealList.FindAll(a => !searchList.Contains(a.SpecialActivityID));
        
        // 没领取的活动奖励
        int totalActivityCount = waitDealList.Count;
        for(int i = 0; i < totalActivityCount; i++)
        {
            SpecialActivity activity = waitDealList[i];
            // A group counts when its RewardID is in the gamer's pending RewardList. Every
            // matching group is added, so one reward ID used by groups in two activities appears
            // twice.
            var groupList = activity.Data.GroupList.FindAll(g => LocalCache.Gamer.RewardList.Find(r => r.RewardID == g.RewardID) != null);
			if (groupList.Count > 0)
			{
				foreach( var group in groupList)
				{
					sr.Add(group);
				}
			}
		}
        return sr;
    }
	/// <summary>
	/// 获得开服活动ID列表
	/// </summary>
	/// <returns>开服活动ID列表</returns>
	public static List<int> getSPOpenActivityIDGroup()
	{
        return new List<int>()
        {
            14,
            15,
            16
        };
	}
	

    /// <summary>
    /// The same fixed ID is appended by getAllSPActivityIDGroup and looked up by the limit-gacha
    /// count and score methods.
    /// </summary>
    public static int getSPLimitGachaID()
    {
        return 21;
    }
	/// <summary>
	/// 获得活动ID列表
	/// </summary>
	/// <returns>活动ID列表</returns>
	public static List<int> getSPActivityIDGroup()
	{
		return new List<int>()
		{
            7,
            8,
            10,
            17,
            9
        };
	}
	/// <summary>
	/// 获取所有活动ID列表
	/// </summary>
	/// <returns>活动ID列表</returns>
	public static List<int> getAllSPActivityIDGroup()
	{
		// A new list is built on each call: the five regular IDs, then the three open-server IDs,
		// then the limit-gacha ID.
		List<int> list = new List<int>();
		list.AddRange(getSPActivityIDGroup());
		list.AddRange(getSPOpenActivityIDGroup());

		list.Add(getSPLimitGachaID());
		return list;
	}
	/// <summary>
	/// 获得开服天天充值活动ID
	/// </summary>
	/// <returns>开服天天充值活动ID</returns>
	public static int getDailyChargeSPActivityID()
	{
		List<int> list = getSPOpenActivityIDGroup();
		// Position 1 of {14, 15, 16} gives 15.
		return list[1];
	}
	/// <summary>
	/// 获得开服累计登陆活动ID
	/// </summary>
	/// <returns>开服累计登陆活动ID</returns>
	public static int getOpenLoginSPActivityID()
	{
		List<int> list = getSPOpenActivityIDGroup();
		// Position 2 of {14, 15, 16} gives 16.
		return list[2];
	}
	/// <summary>
	/// 获得登陆活动ID
	/// </summary>
	/// <returns>登陆活动ID</returns>
	public static int getLoginSPActivityID()
	{
		List<int> list = getSPActivityIDGroup();
		// Position 0 of {7, 8, 10, 17, 9} gives 7.
		return list[0];
	}
	/// <summary>
	/// 获得充值活动ID
	/// </summary>
	/// <returns>充值活动ID</returns>
	public static int getChargeSPActivityID()
	{
		List<int> list = getSPActivityIDGroup();
		// Position 2 of {7, 8, 10, 17, 9} gives 10.
		return list[2];
	}
	/// <summary>
	/// 获得抽卡活动ID
	/// </summary>
	/// <returns>抽卡活动ID</returns>
	public static int getGachaSPActivityID()
	{
		List<int> list = getSPActivityIDGroup();
		// Position 1 of {7, 8, 10, 17, 9} gives 8, the ID that checkSpecialActivityisOpen treats
		// specially.
		return list[1];
	}
	/// <summary>
	/// 获得开服活动ID
	/// </summary>
	/// <param name="index">开服活动下标</param>
	/// <returns>开服活动ID</returns>
	public static int getSPOpenActivityID(int index)
	{
		List<int> list = getSPOpenActivityIDGroup();
		// An index past the end gives 0. A negative index is not caught here and reaches the List
		// indexer, which throws.
		if (index >= list.Count)
		{
			return 0;
		}
		return list[index];
	}
	/// <summary>
	/// 获得活动ID
	/// </summary>
	/// <param name="index">活动下标</param>
	/// <returns>活动ID</returns>
	public static int getSPActivityID(int index)
	{
		List<int> list = getSPActivityIDGroup();
		// Same bounds rule over the five regular IDs: for example, index 5 gives 0.
		if (index >= list.Count)
		{
			return 0;
		}
		return list[index];
	}
	/// <summary>
	/// 获得登陆活动可领取奖励数量
	/// </summary>
	/// <returns>登陆活动可领取奖励数量</returns>
	public static int getLoginSPActivityRewardNum()
	{
		// The consecutive login day count is used directly as a zero-based index into the
		// activity's group list.
		int index = LocalCache.Gamer.ContinuousLoginDay;
		int id = getLoginSPActivityID();
		
		SpecialActivity sp = LocalCache.SpecialActivityList.Find(s => s.SpecialActivityID == id);
		int num = 0;
		if (sp != null)
		{
			int listNum =  sp.Data.GroupList.Count;
			// Clamps to the last group: with 5 groups and a count of 7, index becomes 4.
			if (index >= listNum)	// 领完之后按照最后一个显示
			{
				index = listNum - 1;
			}
			RewardSource rewardResource = SourceCache<RewardSource>.GetSource(sp.Data.GroupList[index].RewardID);
			// The result is 1 when that one group's reward has not reached its daily or total cap,
			// so this method never returns more than 1.
			if (sp.Data.GroupList[index] != null && !checkRewardAlreadyGet(sp.Data.GroupList[index].RewardID))
			{
				num = 1;
			}
		}
		return num;
	}
	/// <summary>
	/// 获得抽卡活动可领取奖励数量
	/// </summary>
	/// <returns>抽卡活动可领取奖励数量</returns>
	public static int getGachaSPActivityRewardNum()
	{
		int num = 0;

        // Counts 1 once server time has passed the daily gacha time, that is, when the difference
        // in seconds is negative.
        if ((UIDataManager.getInstance().getDaliyGachaTime() - LocalCache.Server.ServerTime).TotalSeconds < 0)
		{
			num = 1;
		}
		return num; 
	}
	/// <summary>
	/// 获得充值活动可领取奖励数量
	/// </summary>
	/// <returns>充值活动可领取奖励数量</returns>
	public static int getChargeSPActivityRewardNum()
	{
		int num = 0;
		int id = getChargeSPActivityID();
		// The config entry is dereferenced directly, so the source table must contain this ID. A
		// hidden activity gives 0 before the runtime data is read.
		SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == id);
		if (!sp.IsDisplay)
		{
			return 0;
		}
		// The runtime activity may be missing; getPrograssSPActivityRewardNum returns 0 for null.
		SpecialActivity spp = LocalCache.SpecialActivityList.Find( s => s.SpecialActivityID == id);
		num = getPrograssSPActivityRewardNum(spp);
		return num;
	}
	/// <summary>
	/// 获得开服天天充值可领取奖励数量
	/// </summary>
	/// <returns>开服天天充值可领取奖励数量</returns>
	public static int getDailyChargeSPActivityRewardNum()
	{
		int num = 0;
		int id = getDailyChargeSPActivityID();
		// Same flow as the charge count, keyed by the daily-charge ID.
		SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == id);
		if (!sp.IsDisplay)
		{
			return 0;
		}
		SpecialActivity spp = LocalCache.SpecialActivityList.Find( s => s.SpecialActivityID == id);
		num = getPrograssSPActivityRewardNum(spp);
		return num;
	}
	/// <summary>
	/// 获得开服累计登录可领取奖励数量
	/// </summary>
	/// <returns>开服累计登录可领取奖励数量</returns>
	public static int getOpenLoginSPActivityRewardNum()
	{
		int num = 0;
		int id = getOpenLoginSPActivityID();
		// Same flow again, keyed by the open-server login ID.
		SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == id);
		if (!sp.IsDisplay)
		{
			return 0;

		}
		SpecialActivity spp = LocalCache.SpecialActivityList.Find( s => s.SpecialActivityID == id);
		num = getPrograssSPActivityRewardNum(spp);
		return num;
	}
	/// <summary>
	/// 获得进阶活动可领取奖励数量
	/// </summary>
	/// <param name="sp">特殊活动</param>
	/// <returns>进阶活动可领取奖励数量</returns>
	public static int getPrograssSPActivityRewardNum(SpecialActivity sp)
	{
		
		int num = 0;
		if (sp != null)
		{
			// The IsDisplay check is repeated here so callers passing an activity directly also
			// respect a hidden config.
			SpecialActivitySource sps = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == sp.SpecialActivityID);
		
			if (!sps.IsDisplay)
			{
				return 0;
			}
			int listNum =  sp.Data.GroupList.Count;
			var groupList = sp.Data.GroupList;
			var progressData = LocalCache.Gamer.SpecialActivityData;
			foreach (var group in groupList)
			{
				RewardSource rewardResource = SourceCache<RewardSource>.GetSource(group.RewardID);
				// Each group is matched to its objective and to the gamer's progress entry by
				// group number and activity ID.
				Objective source = sp.Data.ObjectiveList.Find(o => ( o.Group == group.Group));
				SpecialActivityProgress pro = progressData.ProgressList.Find(s => s.Group == group.Group && sp.SpecialActivityID == s.SourceID);
				int status = source.MaxStatus;
                // A group with no progress entry is never counted, even if its reward is pending.
                if (pro == null)
                {
                    continue;
                }
				if (pro.ObjectiveList.Count > 0)
				{
					// Remaining work is MaxStatus minus the first objective's status, floored at
					// 0. For example, MaxStatus 10 with status 7 leaves 3 and is not counted,
					// while status 12 gives 0.
					status = Mathf.Max(0, source.MaxStatus - pro.ObjectiveList[0].Status);
					if (pro.ObjectiveList[0].Status < 0)
					{
						status = 0;
					}
				}
				else
				{
					// A progress entry with no objectives is treated as complete.
					status = 0;
				}
				// A group adds one only when it is complete and its reward is in the pending
				// RewardList.
				if (status <= 0 && checkRewardCanGet(rewardResource.RewardID))
				{
					num ++;
				}
			}
			
		}
		return num;
	}
	/// <summary>
	/// 获得限时抽卡可领取奖励数量
	/// </summary>
	/// <returns>限时抽卡可领取奖励数量</returns>
	public static int getLimitGachaSPActivityRewardNum()
	{
		int num = 0;
		int id = getSPLimitGachaID();
		SpecialActivitySource sp = null;
		sp = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == id);
		// A missing or hidden config gives 0, and so does a missing runtime activity below.
		if (sp == null || !sp.IsDisplay)
		{
			return 0;
		}
		SpecialActivity spp = LocalCache.SpecialActivityList.Find( s => s.SpecialActivityID == id);
		if (spp == null)
		{
			return 0;
		}
		// Group 1 is read from the config's GroupList, not from the runtime activity data.
		SpecialActivityGroup group = sp.GroupList.Find(g => g.Group == 1);
		if (group == null)
		{
			return 0;
		}
		int rewardID = group.RewardID;
		if (checkRewardCanGet(rewardID))
		{
			num = 1;
		}
		return num;
	}
	/// <summary>
	/// 获取限时抽卡积分数
	/// </summary>
	/// <returns>限时抽卡积分数</returns>
	public static int getLimitGachaSPActivityScore()
	{
		int score = 0;
		int id = getSPLimitGachaID();
		var sp = LocalCache.SpecialActivityList.Find( a => a.SpecialActivityID == id );
		if (sp == null)
		{
			return 0;
		}
		Objective objective = sp.Data.ObjectiveList.Find( o => o.Group == 1);

		SpecialActivityProgress progress1 = LocalCache.Gamer.SpecialActivityData.ProgressList.Find( p => p.SourceID == sp.SpecialActivityID && p.Group == 1);
		SpecialActivityProgress progress2 = LocalCache.Gamer.SpecialActivityData.ProgressList.Find( p => p.SourceID == sp.SpecialActivityID && p.Group == 2);
		
		// Group 2 progress takes precedence; group 1 is used only when group 2 is absent, and the
		// score is 0 when both are absent. Only the first objective's Status is read.
		if (progress1 == null)
		{
			score = 0;
		}
		else if (progress2 == null)
		{
			score = progress1.ObjectiveList[0].Status;
		}
		else
		{
			score = progress2.ObjectiveList[0].Status;
		}
		
		return score;
	}
	/// <summary>
	/// 获得活动开始时间
	/// </summary>
	/// <param name="sp">特殊活动</param>
	/// <returns>活动开始时间</returns>
	public static DateTime getStartTime(this SpecialActivity sp)
	{
		if (sp == null)
		{
			// A null activity gives the earliest possible start.
			return DateTime.MinValue;
		}
		return sp.StartTime;
	}
	/// <summary>
	/// 获得活动结束时间
	/// </summary>
	/// <param name="sp">特殊活动</param>
	/// <returns>活动结束时间</returns>
	public static DateTime getEndTime(this SpecialActivity sp)
	{
		if (sp == null)
		{
			// A null activity gives the latest possible end.
			return DateTime.MaxValue;
		}
		// EndTime is treated as exclusive: an end of 00:00:00 is reported as 23:59:59 of the
		// previous day.
		return sp.EndTime.AddSeconds(-1);
	}
	/// <summary>
	/// 检查活动是否开放,gamer真实数据中存在ID为spID的活动且为开放中
	/// </summary>
	/// <param name="spId">特殊活动ID</param>
	/// <returns>为true为开发,否则false</returns>
	public static bool checkSpecialActivityisOpen(int spID)
	{
		SpecialActivitySource spsource = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == spID);
		SpecialActivity sp = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == spID);
		if (spsource == null)
		{
			return false;
		}
		// The gacha activity (ID 8) counts as open whenever a daily gacha time earlier than
		// DateTime.MaxValue is set, even without a runtime entry or IsDisplay.
		if (spsource.SpecialActivityID == getGachaSPActivityID() && UIDataManager.getInstance().getDaliyGachaTime() < DateTime.MaxValue )
		{
			return true;
		}
		// Any other activity needs both a runtime entry and a displayed config.
		if (sp != null && spsource.IsDisplay)
		{
			return true;
		}
		return false;
	}

    public static int getLimitGachaRewardID()
    {
        return 271;
    }

    /// <summary>
    /// 检查物品是否已经领过
    /// </summary>
    /// <param name="rewardID">奖励ID</param>
    /// <param name="needCheckTotal">判断是否需要综合判断这个领取物是否领完,传入false的用法为判断该物品是否在领取列表中</param>
    /// <returns></returns>
    public static bool checkRewardAlreadyGet(int rewardID, bool needCheckTotal = true)
    {
        RewardSource rewardResource = SourceCache<RewardSource>.GetSource(rewardID);
		// A reward ID with no config is reported as not yet claimed.
		if (rewardResource == null)
		{
			return false;
		}
        RewardHistory rewardHistory = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == rewardID);
        if (rewardHistory != null)
        {
            // With needCheckTotal false, any history entry at all counts as already claimed.
            if (needCheckTotal)
            {
                // A cap of 0 or less disables that check. For example, MaxDailyNumber 1 with
                // DailyNumber 1 gives true, while MaxDailyNumber 0 never triggers.
                if (rewardResource.MaxDailyNumber > 0 && rewardHistory.DailyNumber >= rewardResource.MaxDailyNumber)
                {
                    return true;
                }
                if (rewardResource.MaxTotalNumber > 0 && rewardHistory.TotalNumber >= rewardResource.MaxTotalNumber)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查领奖列表中是否存在此物品
    /// </summary>
    /// <param name="rewardID">物品ID</param>
    /// <returns></returns>
    public static bool checkRewardCanGet(int rewardID)
    {
        // Being in the pending RewardList is what makes a reward claimable; history is not
        // consulted.
        Reward reward = LocalCache.Gamer.RewardList.Find(r => r.RewardID == rewardID);
        if (reward != null)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// 检测是否有等级升级奖励
	/// </summary>
	/// <returns>玩家可获得的等级升级奖励</returns>
	public static DeblockSource checkLevelUpUnlock()
	{
		List<DeblockSource> list = SourceCache<DeblockSource>.GetSourceList().ToList();
		// The sorted copy decides which entry wins when several require the same level; the result
		// is null when no entry matches the current level.
		list.Sort(new SortComparator<DeblockSource,int>(q=>q.DeblockID,false));
		DeblockSource source = list.FirstOrDefault( d => d.RequireGamerLevel == LocalCache.Gamer.Level);
		return source;
	}

	/// <summary>
	/// 检测是否有等级升级可领取奖励
	/// </summary>
	/// <returns>0为不提示, 1为提示</returns>
	public static int checkLevelUpRewardCanGet()
	{
		int num = 0;
		List<RewardSource> srcList = SourceCache<RewardSource>.GetSourceList().ToList().FindAll(r => r.Type == RewardType.LevelUpReward);
		// The result is 1 if any pending reward has the LevelUpReward type, no matter how many
		// there are.
		List<Reward> listReward = LocalCache.Gamer.RewardList.FindAll(r => srcList.Has(s => s.RewardID == r.RewardID));

		if (listReward.Count > 0)
		{
			num = 1;
		}
		return num;
	}

    /// <summary>
    /// Returns 0 for every scene name; the argument is not read.
    /// </summary>
    public static int GetGroupID(string gameScene)
	{
		return 0;
	}

	public static void SaveGroupID(string gameScene)
	{
	}
}
/// <summary>
/// Pairs a Guid key with an integer power. As a struct with public fields, it is copied on
/// assignment, so changes to a copy do not reach the original.
/// </summary>
public struct HeroPowerUnit
{
    public Guid idx;
    public int power;
    public HeroPowerUnit(Guid idx, int power)
    {
        this.idx = idx;
        this.power = power;
    }
}
