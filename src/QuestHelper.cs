/*
 * Picks and orders the player's quests by type. For daily quests, both methods apply the same
 * filters in turn: every prerequisite quest must be in the completed history, the server time must
 * fall inside the quest's daily window, and the quest's VIP level and month-VIP needs must be met.
 * GetQuestList also sorts its result, while GetFinishedQuestList keeps only completed quests. Both
 * catch any exception and return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using COTK.Utils;

public static class QuestHelper
{    

    /// <summary>
    /// 获取任务列表
    /// </summary>
    /// <param name="gamer"></param>
    /// <param name="questType"></param>
    /// <returns></returns>
    public static List<QuestProgress> GetQuestList(this LocalGamer gamer, QuestType questType)
    {
        try
        {
            List<QuestProgress> result = new List<QuestProgress>();

            // Any type other than Daily skips the filters below and is only sorted by completion
            // state.
            result = gamer.QuestList
                .FindAll(q => { return q.Data.Type == questType; }).ToList();
            
			// 活动列表
            if (questType == QuestType.Daily)
            {
                List<int> finishedList = gamer.QuestHistoryList;
                result = result.FindAll(q => { 
                    // A quest is kept when all of its prerequisite IDs are in QuestHistoryList; an
                    // empty prerequisite list also passes.
                    return q.Data.RequireCompleteQuestList.
                            TrueForAll(qid => { return finishedList.Contains(qid); }) || q.Data.RequireCompleteQuestList.Count ==0 ;
                }).ToList();
                DateTime today = DateTime.Today;
                // Moves local midnight by the whole number of days to the server time, so "today"
                // becomes midnight of the server's current day; for example, a server time 1.5
                // days ahead moves it forward by 1 day, and a time 0.5 days behind moves it back
                // by 1 day.
                today = today.AddDays(Math.Floor((LocalCache.Server.ServerTime - today).TotalDays));
                result = result.FindAll(q =>
                {
                    // StartTime and EndTime are minutes after that midnight, and equal values mean
                    // the quest has no window; for example 480 and 720 keep the quest only
                    // strictly between 08:00 and 12:00 server time.
                    return q.Data.StartTime == q.Data.EndTime || (today.AddMinutes(q.Data.StartTime).CompareTo(LocalCache.Server.ServerTime) < 0 && today.AddMinutes(q.Data.EndTime).CompareTo(LocalCache.Server.ServerTime) > 0);
                }).ToList();

                result = result.FindAll(q =>
                {
                    return q.Data.RequireVIPLevel  <= LocalCache.Gamer.VIPLevel;
                }).ToList();

                result = result.FindAll(q =>
                {
                    return (q.Data.RequireMonthVIP && LocalCache.Gamer.VIPData.IsMonthVIP) ||
                            !q.Data.RequireMonthVIP;
                }).ToList();


                // 已完成的任务排在前面
                List<QuestProgress> finishedTrueQuests   = new List<QuestProgress>();               
                List<QuestProgress> finishedFalsedQuests = new List<QuestProgress>();
                // Completed quests go first and uncompleted ones follow, each group sorted by
                // SortOrder on its own.
                finishedTrueQuests = result.FindAll(q => { return ObjectiveHelper.HasCompleted(q); }).ToList();
                finishedFalsedQuests = result.FindAll(q => { return !ObjectiveHelper.HasCompleted(q); }).ToList();
                result.Clear();

                finishedTrueQuests.Sort(new SortComparator<QuestProgress, int>(q => q.Data.SortOrder, false));
                for (int i = 0; i < finishedTrueQuests.Count; i++)
                {
                    result.Add(finishedTrueQuests[i]);
                }

                finishedFalsedQuests.Sort(new SortComparator<QuestProgress, int>(q => q.Data.SortOrder, false));
                for (int i = 0; i < finishedFalsedQuests.Count; i++)
                {
                    result.Add(finishedFalsedQuests[i]);
                }
                
            }
            else
            {
                // Sorts on the completion flag alone; the order among quests with the same state
                // is left to the sort.
                result.Sort(new SortComparator<QuestProgress, bool>(q => ObjectiveHelper.HasCompleted(q), true));
            }

            return result;
        }
        catch (Exception e)
        {
            // 发生异常时 返回空List
            return new List<QuestProgress>();
        }
    }

    /// <summary>
    /// 获取完成列表
    /// </summary>
    /// <param name="gamer"></param>
    /// <param name="questType"></param>
    /// <returns></returns>
    public static List<QuestProgress> GetFinishedQuestList(this LocalGamer gamer, QuestType questType)
    {
        try
        {
            List<QuestProgress> result = new List<QuestProgress>();
            
            // 获取完成列表
            if (questType == QuestType.Main)
            {
                // Main quests are filtered only on completion and type, with no other filters and
                // no sorting. This method reads LocalCache.Gamer instead of its gamer argument.
                result = LocalCache.Gamer.QuestList.FindAll(q =>
                 {
                     return ObjectiveHelper.HasCompleted(q) && q.Data.Type == QuestType.Main;
                 }).ToList();
            }
            // 活动列表
            else
            {
                // Any type other than Main takes this branch, so it always returns completed daily
                // quests whatever type was passed.
                List<QuestProgress> fls = LocalCache.Gamer.QuestList.FindAll(q =>
                 {
                     return q.Data != null && q.Data.Type == QuestType.Daily && ObjectiveHelper.HasCompleted(q);
                 }).ToList();

                List<int> finishedList = LocalCache.Gamer.QuestHistoryList;

                fls = fls.FindAll(q =>
                {
                    return q.Data != null && (q.Data.RequireCompleteQuestList.
                            TrueForAll(qid => { return finishedList.Contains(qid); }) || q.Data.RequireCompleteQuestList.Count == 0);
                }).ToList();

                DateTime today = DateTime.Today;
                // Same server-day midnight as GetQuestList, so both lists agree on which daily
                // windows are open.
                today = today.AddDays(Math.Floor((LocalCache.Server.ServerTime - today).TotalDays));
                fls = fls.FindAll(q =>
                {
                    return q.Data.StartTime == q.Data.EndTime || (today.AddMinutes(q.Data.StartTime).CompareTo(LocalCache.Server.ServerTime) < 0 && today.AddMinutes(q.Data.EndTime).CompareTo(LocalCache.Server.ServerTime) > 0);
                }).ToList();

                fls = fls.FindAll(q =>
                {
                    return q.Data.RequireVIPLevel <= LocalCache.Gamer.VIPLevel;
                }).ToList();

                result = fls.FindAll(q =>
                {
                    return (q.Data.RequireMonthVIP && LocalCache.Gamer.VIPData.IsMonthVIP) ||
                            !q.Data.RequireMonthVIP;
                }).ToList();

            }
            return result;
        }
        catch (Exception e)
        {
            // 发生异常时 返回空List
            return new List<QuestProgress>();
        }
    }
}
