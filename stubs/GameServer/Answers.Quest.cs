// Stand-in for the game's server: the quest answers. The gamer holds the quests of the QuestSource table it can
// take (their prerequisites done; a quest that another one names as next only once that one is done), each with
// its objectives' progress; the other answers count what an objective counts through Progress (ObjectiveRenew);
// QuestFinish of a quest whose objectives are all met pays its reward, puts it in the history and hands out the
// quests that opens (QuestAccept). Daily quests start again on a new day (at sign-in).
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
        /// The day (TimeUtil.ServerRenewTime's) each gamer's daily quests were handed out.
        /// </summary>
        static Dictionary<Guid, DateTime> questDays = new Dictionary<Guid, DateTime>();

        static bool AnswerQuest(Gamer gamer, RequestData request, List<Message> replies)
        {
            switch (request.Type)
            {
                case MessageCode.QuestFinish:
                    FinishQuest(gamer, Convert.ToInt32(request.VarTable.Get(1)), request.Ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// At sign-in (the profile that follows carries the quests): on a new day the daily quests leave the list and
        /// the history, then every quest the gamer can take is taken.
        /// </summary>
        static void RenewQuests(Gamer gamer)
        {
            DateTime day = RenewDay().Date;
            if (questDays.Get(gamer.GamerID, day) != day)
            {
                GamerQuestData quests = gamer.QuestData;
                quests.ProgressList.RemoveAll(q => q.Data != null && q.Data.Type == QuestType.Daily);
                quests.QuestHistory.RemoveAll(id => { QuestSource s = SourceCache<QuestSource>.GetSource(id); return s != null && s.Type == QuestType.Daily; });
            }
            questDays[gamer.GamerID] = day;
            AcceptQuests(gamer, 0, null);
        }

        /// <summary>
        /// Each quest of the table the gamer neither holds nor has done, whose prerequisites are done, which no quest
        /// names as its next or one that does is done, and whose UniqueID no held quest has, is taken with its
        /// objectives at 0; with replies, QuestAccept (Obj[0] the QuestProgress) tells the game.
        /// </summary>
        static void AcceptQuests(Gamer gamer, int ticket, List<Message> replies)
        {
            GamerQuestData quests = gamer.QuestData;
            List<QuestSource> sources = SourceCache<QuestSource>.GetSourceList().OrderBy(s => s.QuestID).ToList();
            foreach (QuestSource source in sources)
            {
                List<QuestSource> before = sources.FindAll(s => s.NextQuestList.Contains(source.QuestID));
                if (quests.ProgressList.Has(q => q.SourceID == source.QuestID) || quests.QuestHistory.Contains(source.QuestID)
                    || !source.RequireCompleteQuestList.TrueForAll(quests.QuestHistory.Contains)
                    || (before.Count > 0 && !before.Any(s => quests.QuestHistory.Contains(s.QuestID)))
                    || (!string.IsNullOrEmpty(source.UniqueID) && quests.ProgressList.Has(q => q.Data != null && q.Data.UniqueID == source.UniqueID)))
                {
                    continue;
                }
                QuestProgress progress = new QuestProgress { SourceID = source.QuestID };
                foreach (Objective objective in source.ObjectiveList)
                {
                    progress.ObjectiveList.Add(new ProgressObjective { Code = objective.GetCode(), MaxStatus = objective.MaxStatus });
                }
                quests.ProgressList.Add(progress);
                if (replies != null)
                {
                    Message msg = new Message(GameLogType.QuestAccept, ticket);
                    msg.AddObj(progress);
                    replies.Add(msg);
                }
            }
        }

        /// <summary>
        /// The hook the other answers call where the gamer does what an objective counts (a stage won, a gacha drawn…):
        /// each held quest's objective of that trigger and value (its code, Objective.GetCode) not met yet counts one;
        /// reaching its MaxStatus it is met (Status -1, as ObjectiveHelper.HasCompleted reads it). ObjectiveRenew
        /// (0x152), as GamerDispatcher.ObjectiveRenew reads it: Int[0] ProgressType.Quest, Str[0] the code, Obj[0] the
        /// QuestProgress.
        /// </summary>
        public static void Progress(Gamer gamer, ObjectiveTriggerType type, int value, int ticket, List<Message> replies)
        {
            string code = new Objective { TriggerType = type, TriggerValue = value }.GetCode();
            foreach (QuestProgress progress in gamer.QuestData.ProgressList.Where(q => !q.IsPause))
            {
                ProgressObjective objective = progress.ObjectiveList.Find(o => o.Code == code && o.Status >= 0);
                if (objective == null)
                {
                    continue;
                }
                objective.Status++;
                if (objective.Status >= objective.MaxStatus)
                {
                    objective.Status = -1;
                }
                Message msg = new Message(GameLogType.ObjectiveRenew, ticket);
                msg.AddInt(ProgressType.Quest);
                msg.AddString(code);
                msg.AddObj(progress);
                replies.Add(msg);
            }
        }

        /// <summary>
        /// QuestFinish(questID): a held quest whose objectives are all met, within its time of day and with the VIP
        /// it asks for, is done: its values and items (DepositGain) and its exp (GamerGainExp), QuestComplete (0x602,
        /// Int[0] the quest id), then QuestAccept of each quest that opens. Refused with the Fail CoreDispatcher.Error
        /// reads: QuestHasAlreadyCompleted (Str[0] the id: the game drops it), QuestIsNotFound, QuestNotCompleted,
        /// QuestRequireTime, QuestRequireVIP, QuestRequireMonthVIP.
        /// </summary>
        static void FinishQuest(Gamer gamer, int questID, int ticket, List<Message> replies)
        {
            GamerQuestData quests = gamer.QuestData;
            QuestProgress progress = quests.ProgressList.Find(q => q.SourceID == questID);
            QuestSource source = progress != null ? progress.Data : null;
            // StartTime and EndTime are minutes from midnight, as QuestHelper.GetQuestList shows the quest.
            DateTime today = DateTime.Today;
            GameExceptionType refusal = GameExceptionType.NONE;
            if (source == null && quests.QuestHistory.Contains(questID))
                refusal = GameExceptionType.QuestHasAlreadyCompleted;
            else if (source == null)
                refusal = GameExceptionType.QuestIsNotFound;
            else if (!progress.HasCompleted())
                refusal = GameExceptionType.QuestNotCompleted;
            else if (source.StartTime < source.EndTime && (DateTime.Now <= today.AddMinutes(source.StartTime) || DateTime.Now >= today.AddMinutes(source.EndTime)))
                refusal = GameExceptionType.QuestRequireTime;
            else if (gamer.VIPData.Level < source.RequireVIPLevel)
                refusal = GameExceptionType.QuestRequireVIP;
            else if (source.RequireMonthVIP && gamer.VIPData.MonthVIPExpireTime <= DateTime.Now)
                refusal = GameExceptionType.QuestRequireMonthVIP;
            if (refusal != GameExceptionType.NONE)
            {
                RewardFail(refusal, questID.ToString(), ticket, replies);
                return;
            }

            quests.ProgressList.Remove(progress);
            quests.QuestHistory.Add(questID);
            GainReward(gamer, new Reward { RewardValueList = source.RewardList, RewardItemList = source.RewardItemList.ToItemList() }, ticket, replies);
            if (source.RewardExp > 0)
            {
                GainExp(gamer, source.RewardExp, ticket, replies);
            }
            Message msg = new Message(GameLogType.QuestComplete, ticket);
            msg.AddInt(questID);
            replies.Add(msg);
            AcceptQuests(gamer, ticket, replies);
        }
    }
}
