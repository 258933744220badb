// Stand-in for the game's server: the activity dungeons (the time-limited campaigns, CampaignType.TimeLimit). The
// login pushes the day's entries (CampaignQueryEntryList, the server's CampaignEntryList), and the menu asks for them
// (QueryTimeLimitCampaign); entering one
// (EnterCampaign_New) is refused outside its entry's hours and past its tab's daily count, else it is the campaign's
// enter, and its battle's result the campaign's.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        /// <summary>
        /// EnterCampaign_New(campaignID, formationGroup) of an activity dungeon: Fail CampaignEntryNotOpen outside the
        /// day's entry of the stage, Fail CampaignDailyNumberIsMax past its tab's daily count; else false, and the
        /// campaign's answers enter it. QueryTimeLimitCampaign() is answered with the day's entries.
        /// </summary>
        static bool AnswerActiveDungeon(Gamer gamer, RequestData request, List<Message> replies)
        {
            if (request.Type == MessageCode.QueryTimeLimitCampaign)
            {
                replies.Add(CampaignEntryList(request.Ticket));
                return true;
            }
            if (request.Type != MessageCode.EnterCampaign_New)
            {
                return false;
            }
            CampaignSource source = SourceCache<CampaignSource>.GetSource(Convert.ToInt32(request.VarTable.Get(1)));
            if (source == null || !source.IsTimeLimit)
            {
                return false;
            }
            if (!CampaignEntries().Has(e => e.CampaignID == source.CampaignID && e.StartTime <= DateTime.Now && !e.HasExpired))
            {
                replies.Add(Fail(GameExceptionType.CampaignEntryNotOpen, request.Ticket));
                return true;
            }
            // The day's count is the tab's (UIActiveBattleMenuManager.onCampaignClick): the entries of all its stages.
            int dailyTimes = gamer.PvEData.CampaignHistoryList
                .Where(h => h.Data.IsTimeLimit && h.Data.CategoryID == source.CategoryID && h.Data.ChapterID == source.ChapterID)
                .Sum(h => h.DailyTimes);
            if (source.DailyMaxNumber > 0 && dailyTimes >= source.DailyMaxNumber)
            {
                replies.Add(Fail(GameExceptionType.CampaignDailyNumberIsMax, request.Ticket));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The day's entries of the activity dungeons, kept as the server's CampaignEntryList: each time-limited stage
        /// whose periods allow today, from its start (minutes into the day) for its duration, or all day.
        /// </summary>
        static List<CampaignEntry> CampaignEntries()
        {
            DateTime today = DateTime.Today;
            World.Server.CampaignEntryList = SourceCache<CampaignSource>.GetSourceList()
                .Where(s => s.IsTimeLimit && s.PeriodList.AllowDate(today))
                .Select(s => new CampaignEntry
                {
                    CampaignID = s.CampaignID,
                    StartTime = today.AddMinutes(s.IsAllDay ? 0 : s.StartTime),
                    EndTime = s.IsAllDay ? today.AddDays(1) : today.AddMinutes(s.StartTime + s.Duration),
                })
                .ToList();
            return World.Server.CampaignEntryList;
        }

        /// <summary>
        /// CampaignQueryEntryList, as CampaignDispatcher.QueryCampaignEntryList reads it: Obj[0] the entries.
        /// </summary>
        static Message CampaignEntryList(int ticket)
        {
            Message msg = new Message(GameLogType.CampaignQueryEntryList, ticket);
            msg.AddObj(CampaignEntries());
            return msg;
        }
    }
}
