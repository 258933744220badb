// Stand-in for the game's server: the special activities' answers. A sign-in renews the gamer's login streak
// (CoreData.ContinuousLoginDay, from 0) and the days logged in, and the gamer's progress of each activity is counted
// from what the gamer has done (the login streak, the days logged in, the level, the diamonds charged); a group whose
// objective is complete earns its reward into the gamer's reward list, taken with GetSecialActivityReward
// (Answers.Gacha.cs). The login streak's day is taken with GetSpecialActivityItem, the daily gacha is drawn with
// DailyGacha and its draw taken with GetDailyGachaReward.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        static bool AnswerActivity(Gamer gamer, RequestData request, List<Message> replies)
        {
            switch (request.Type)
            {
                case MessageCode.GetSpecialActivityItem:
                    GetContinuousLoginReward(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), request.Ticket, replies);
                    return true;
                case MessageCode.DailyGacha:
                    DrawDailyGacha(gamer, Convert.ToInt32(request.VarTable.Get(1)), request.Ticket, replies);
                    return true;
                case MessageCode.GetDailyGachaReward:
                    GetDailyGachaReward(gamer, Convert.ToInt32(request.VarTable.Get(1)), request.Ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The gamer's progress of each running activity, one a group of its objectives. On a sign-in (signIn true,
        /// before the profile is sent, which carries it) the first sign-in of a day renews the login streak (one more
        /// day after yesterday's, else the first day again) and counts one more day logged in, and progress the gamer
        /// lacks is made; later (the activity list's query) only progress the gamer holds is renewed, sent as
        /// ObjectiveRenew (0x152: Int[0] the ProgressType, Str[0] the objective's code, Obj[0] the progress) and a
        /// reward earned as RewardAdd (0x1400: Obj[0] the Reward). A login streak's rewards are taken by day
        /// (GetSpecialActivityItem), not from the reward list.
        /// </summary>
        static void RenewActivityProgress(Gamer gamer, bool signIn, int ticket, List<Message> replies)
        {
            // The day the game counts in (Answers.Reward's RenewDay).
            DateTime today = RenewDay().Date;
            bool newDay = signIn && gamer.CoreData.LastRenewTime_Zero.Date < today;
            if (newDay)
            {
                gamer.CoreData.ContinuousLoginDay = gamer.CoreData.LastRenewTime_Zero.Date == today.AddDays(-1)
                    ? gamer.CoreData.ContinuousLoginDay + 1 : 0;
                gamer.CoreData.LastRenewTime_Zero = today;
            }

            foreach (SpecialActivity activity in World.Server.SpecialActivityList.Where(a => a.RenewStatus() == ActivityStatus.Ongoing))
            {
                foreach (Objective objective in activity.Data.ObjectiveList)
                {
                    SpecialActivityProgress progress = gamer.SpecialActivityData.ProgressList.Find(p => p.SourceID == activity.SpecialActivityID && p.Group == objective.Group);
                    if (progress == null && signIn)
                    {
                        progress = new SpecialActivityProgress { SourceID = activity.SpecialActivityID, UniqueID = activity.UniqueID, Group = objective.Group };
                        progress.ObjectiveList.Add(new ProgressObjective { Code = objective.Code, MaxStatus = objective.MaxStatus });
                        gamer.SpecialActivityData.ProgressList.Add(progress);
                    }
                    if (progress == null || progress.ObjectiveList.Count == 0)
                    {
                        continue;
                    }
                    ProgressObjective status = progress.ObjectiveList[0];
                    int before = status.Status;
                    switch (objective.TriggerType)
                    {
                        case ObjectiveTriggerType.ContinuousLogin:
                            status.Status = gamer.CoreData.ContinuousLoginDay + 1 >= objective.TriggerValue ? status.MaxStatus : 0;
                            break;
                        case ObjectiveTriggerType.ServerDailyLogin:
                            status.Status += newDay ? 1 : 0;
                            break;
                        case ObjectiveTriggerType.GamerLevelUp_Level:
                            status.Status = gamer.CoreData.Level >= objective.TriggerValue ? status.MaxStatus : 0;
                            break;
                        case ObjectiveTriggerType.TotalChargedRMB:
                            status.Status = gamer.VIPData.ChargedRMB;
                            break;
                    }
                    if (status.Status != before && !signIn)
                    {
                        Message renew = new Message(GameLogType.ObjectiveRenew, ticket);
                        renew.AddInt(ProgressType.SpecialActivity);
                        renew.AddString(status.Code);
                        renew.AddObj(progress);
                        replies.Add(renew);
                    }
                    Reward earned = status.IsComplete && activity.Data.Type != SpecialActivityType.ContinuousLogin
                        ? EarnActivityReward(gamer, activity, objective.Group) : null;
                    if (earned != null && !signIn)
                    {
                        Message add = new Message(GameLogType.RewardAdd, ticket);
                        add.AddObj(earned);
                        replies.Add(add);
                    }
                }
            }
        }

        /// <summary>
        /// The group's reward joins the gamer's reward list, unless it is there already or its history has reached
        /// the reward's total; its history counts it, as GamerDispatcher.AddReward counts it. Null when none is earned.
        /// </summary>
        static Reward EarnActivityReward(Gamer gamer, SpecialActivity activity, int groupNumber)
        {
            SpecialActivityGroup group = activity.Data.GetGroup(groupNumber);
            RewardSource reward = group != null ? SourceCache<RewardSource>.GetSource(group.RewardID) : null;
            RewardHistory history = reward != null ? gamer.ActivityData.RewardHistoryList.Find(h => h.RewardID == reward.RewardID) : null;
            if (reward == null || gamer.ActivityData.RewardList.Has(r => r.RewardID == reward.RewardID)
                || (history != null && reward.MaxTotalNumber > 0 && history.TotalNumber >= reward.MaxTotalNumber))
            {
                return null;
            }
            Reward earned = reward.ToReward(false);
            gamer.ActivityData.RewardList.Add(earned);
            CountRewardHistory(gamer, reward.RewardID);
            return earned;
        }

        static void CountRewardHistory(Gamer gamer, int rewardID)
        {
            RewardHistory history = gamer.ActivityData.RewardHistoryList.Find(h => h.RewardID == rewardID);
            if (history == null)
            {
                history = new RewardHistory { RewardID = rewardID };
                gamer.ActivityData.RewardHistoryList.Add(history);
            }
            history.DailyNumber++;
            history.TotalNumber++;
        }

        /// <summary>
        /// A running activity of that id and type, else null and the refusal in replies.
        /// </summary>
        static SpecialActivity RunningActivity(int specialActivityID, SpecialActivityType type, int ticket, List<Message> replies)
        {
            SpecialActivity activity = World.Server.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);
            if (activity == null || activity.RenewStatus() != ActivityStatus.Ongoing || !activity.EnableGetReward)
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityClosed, ticket));
                return null;
            }
            if (activity.Data.Type != type)
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityInvalidType, ticket));
                return null;
            }
            return activity;
        }

        /// <summary>
        /// GetSpecialActivityItem(specialActivityID, day): the reward of the login streak's day (from 0; past the last
        /// group, the last group's), once the gamer's streak has reached it and while its history is below the
        /// reward's caps: it is paid, then RewardHistoryAdd (0x1403, Int[0] the reward id) and RewardGet (0x1404,
        /// Int[0] the reward id), as GamerDispatcher.AddRewardHistory and GetReward read them.
        /// </summary>
        static void GetContinuousLoginReward(Gamer gamer, int specialActivityID, int day, int ticket, List<Message> replies)
        {
            SpecialActivity activity = RunningActivity(specialActivityID, SpecialActivityType.ContinuousLogin, ticket, replies);
            if (activity == null)
            {
                return;
            }
            if (day < 0 || day > gamer.CoreData.ContinuousLoginDay || activity.Data.GroupList.Count == 0)
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityContinuousDayNotEnough, ticket));
                return;
            }
            SpecialActivityGroup group = activity.Data.GetGroup(Math.Min(day, activity.Data.GroupList.Count - 1) + 1);
            RewardSource reward = group != null ? SourceCache<RewardSource>.GetSource(group.RewardID) : null;
            if (reward == null)
            {
                replies.Add(Fail(GameExceptionType.RewardNotExist, ticket));
                return;
            }
            RewardHistory history = gamer.ActivityData.RewardHistoryList.Find(h => h.RewardID == reward.RewardID);
            if (history != null && reward.MaxDailyNumber > 0 && history.DailyNumber >= reward.MaxDailyNumber)
            {
                replies.Add(Fail(GameExceptionType.RewardDailyNumberMax, ticket));
                return;
            }
            if (history != null && reward.MaxTotalNumber > 0 && history.TotalNumber >= reward.MaxTotalNumber)
            {
                replies.Add(Fail(GameExceptionType.RewardTotalNumberMax, ticket));
                return;
            }
            GainReward(gamer, reward.ToReward(), ticket, replies);
            CountRewardHistory(gamer, reward.RewardID);

            Message added = new Message(GameLogType.RewardHistoryAdd, ticket);
            added.AddInt(reward.RewardID);
            replies.Add(added);
            Message got = new Message(GameLogType.RewardGet, ticket);
            got.AddInt(reward.RewardID);
            replies.Add(got);
        }

        /// <summary>
        /// DailyGacha(specialActivityID): once a day, while no draw waits to be taken, one of the items of the
        /// activity's first group's reward is drawn (each as likely) and kept for the gamer to take; answered as
        /// SpecialActivityDailyGacha (0x3004, Obj[0] the DailyGachaData), and QueryGachaStatus (0x3003) lists it.
        /// </summary>
        static void DrawDailyGacha(Gamer gamer, int specialActivityID, int ticket, List<Message> replies)
        {
            SpecialActivity activity = RunningActivity(specialActivityID, SpecialActivityType.DailyGacha, ticket, replies);
            if (activity == null)
            {
                return;
            }
            List<DailyGachaData> draws = World.Server.DailyGachaList.FindAll(d => d.GamerID == gamer.GamerID && d.SpecialActivityID == specialActivityID);
            if (draws.Has(d => !d.HasRewarded))
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityDailyGachaNotGetReward, ticket));
                return;
            }
            if (draws.Has(d => d.CreateTime.IsToday()))
            {
                replies.Add(Fail(GameExceptionType.GachaDailyNumberIsMax, ticket));
                return;
            }
            SpecialActivityGroup group = activity.Data.GroupList.FirstOrDefault();
            RewardSource pool = group != null ? SourceCache<RewardSource>.GetSource(group.RewardID) : null;
            if (pool == null || pool.RewardItemRewardList.Count == 0)
            {
                replies.Add(Fail(GameExceptionType.RewardNotExist, ticket));
                return;
            }
            ItemReward drawn = pool.RewardItemRewardList[random.Next(pool.RewardItemRewardList.Count)];
            DailyGachaData data = new DailyGachaData
            {
                GamerID = gamer.GamerID,
                SpecialActivityID = specialActivityID,
                CreateTime = DateTime.Now,
                // The draw may be taken at once (UIActiveSPMenuManager counts down to GetTime).
                GetTime = DateTime.Now
            };
            data.RewardList.Add(new Item(drawn.ItemID, drawn.Number));
            World.Server.DailyGachaList.Add(data);

            Message msg = new Message(GameLogType.SpecialActivityDailyGacha, ticket);
            msg.AddObj(data);
            replies.Add(msg);
        }

        /// <summary>
        /// GetDailyGachaReward(specialActivityID): the draw waiting to be taken, once its time has come, goes into
        /// the bag (DepositGain, 0x150) and is taken (its list emptied: DailyGachaData.HasRewarded).
        /// </summary>
        static void GetDailyGachaReward(Gamer gamer, int specialActivityID, int ticket, List<Message> replies)
        {
            DailyGachaData data = World.Server.DailyGachaList.Find(d => d.GamerID == gamer.GamerID && d.SpecialActivityID == specialActivityID && !d.HasRewarded);
            if (data == null)
            {
                replies.Add(Fail(GameExceptionType.RewardNotExist, ticket));
                return;
            }
            if (data.GetTime > DateTime.Now)
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityDailyGachaNotGetReward, ticket));
                return;
            }
            List<Item> gainedItems = new List<Item>();
            foreach (Item item in data.RewardList)
            {
                GiveItem(gamer, item, ticket, replies, gainedItems);
            }
            data.RewardList.Clear();
            replies.Add(Deposit(GameLogType.DepositGain, GameValueType.None, 0, gainedItems, ticket));
        }
    }
}
