// Stand-in for the game's server: the reward answers. The daily sign-in (SignRequest), the online-time rewards
// (GetOnlineReward), the CD-keys (ExchangeCode) and the rewards the gamer holds in the reward list (GetReward: the
// level-up rewards and the others the gamer has come to), laid out as GamerDispatcher reads them; a refusal is the
// Fail that CoreDispatcher.Error reads (Int[0] the GameExceptionType, Str[0] its value).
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
        /// The CD-keys the stand-in hands out, each with the reward it gives; a key is good once, for whoever uses
        /// it first.
        /// </summary>
        static readonly Dictionary<string, int> cdKeyTable = new Dictionary<string, int>
        {
            { "GIFT-0001", 13 },
            { "GIFT-0002", 13 },
            { "GIFT-0003", 13 },
        };

        static readonly HashSet<string> usedCDKeys = new HashSet<string>();

        static bool AnswerReward(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.SignRequest:
                    Sign(gamer, ticket, replies);
                    return true;
                case MessageCode.GetOnlineReward:
                    GetOnlineReward(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.ExchangeCode:
                    ExchangeCode(gamer, request.VarTable.Get(1), ticket, replies);
                    return true;
                case MessageCode.GetReward:
                    GetReward(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// What the gamer comes to by signing in (the profile that follows carries it): the sign-in month, the next
        /// online reward's mark, and the level-up rewards of the gamer's level.
        /// </summary>
        static void RenewRewards(Gamer gamer)
        {
            RenewSignMonth(gamer);
            gamer.ActivityData.NextOnlineRewardTime = OnlineRewardTime(gamer.ActivityData.DailyOnlineRewardTimes);
            GrantLevelRewards(gamer, 0, null);
        }

        /// <summary>
        /// A new month starts the sign-in count again: ContinueSignDay is month * 100 + the days signed in that month,
        /// as the sign rewards' CompareValue and TimeUtil.getNextSignDay read it.
        /// </summary>
        static void RenewSignMonth(Gamer gamer)
        {
            int month = RenewDay().Month;
            if (gamer.ExtraData.ContinueSignDay / 100 != month)
            {
                gamer.ExtraData.ContinueSignDay = month * 100;
            }
        }

        /// <summary>
        /// Each level-up reward of the gamer's level or below that the gamer never had goes into the reward list and
        /// its history, as GamerDispatcher.AddReward counts it; with replies, RewardAdd tells the game.
        /// </summary>
        public static void GrantLevelRewards(Gamer gamer, int ticket, List<Message> replies)
        {
            IEnumerable<RewardSource> sources = SourceCache<RewardSource>.GetSourceList()
                .Where(s => s.Type == RewardType.LevelUpReward && s.CompareValue <= gamer.Level)
                .OrderBy(s => s.CompareValue);
            foreach (RewardSource source in sources)
            {
                if (gamer.ActivityData.RewardHistoryList.Has(h => h.RewardID == source.RewardID))
                {
                    continue;
                }
                Reward reward = source.ToReward(source.IsDirectReward);
                gamer.ActivityData.RewardList.Add(reward);
                gamer.ActivityData.RewardHistoryList.Add(new RewardHistory { RewardID = source.RewardID, DailyNumber = 1, TotalNumber = 1 });
                if (replies != null)
                {
                    Message msg = new Message(GameLogType.RewardAdd, ticket);
                    msg.AddObj(reward);
                    replies.Add(msg);
                }
            }
        }

        /// <summary>
        /// SignRequest: the next day of the month's count, once a day (the day of TimeUtil.ServerRenewTime); a
        /// second time that day only for the VIP's second reward of a day whose RelatedValue (a VIP level) the gamer
        /// has, as FarmUIManager.checkSigninVipReward asks for it. DepositGain gives the day's reward, GamerSign
        /// Int[0] the count, Int[1] the day signed.
        /// </summary>
        static void Sign(Gamer gamer, int ticket, List<Message> replies)
        {
            GamerExtraData extra = gamer.ExtraData;
            DateTime renewDay = RenewDay();
            RenewSignMonth(gamer);
            RewardSource source;
            if (extra.LastSignDay == renewDay.DayOfYear)
            {
                source = SignReward(extra.ContinueSignDay);
                if (source == null || source.RelatedValue <= 0 || extra.DailySignRewardTimes >= 2 || gamer.VIPData.Level < source.RelatedValue)
                {
                    RewardFail(GameExceptionType.GamerSignAlready, null, ticket, replies);
                    return;
                }
                extra.DailySignRewardTimes++;
            }
            else
            {
                source = SignReward(extra.ContinueSignDay + 1);
                if (source == null)
                {
                    RewardFail(GameExceptionType.RewardNotExist, null, ticket, replies);
                    return;
                }
                extra.ContinueSignDay++;
                extra.LastSignDay = renewDay.DayOfYear;
                extra.DailySignRewardTimes = 1;
            }
            GainReward(gamer, source, ticket, replies);

            Message msg = new Message(GameLogType.GamerSign, ticket);
            msg.AddInt(extra.ContinueSignDay);
            msg.AddInt(extra.LastSignDay);
            replies.Add(msg);
        }

        /// <summary>
        /// GetOnlineReward(rewardID): the day's next online reward (CompareValue the day's count + 1), once the
        /// gamer's online time today has reached its mark; before then Fail GamerOnlineRewardIsNotReady with the
        /// online seconds, which CoreDispatcher.Error takes from NextOnlineRewardTime for the time left.
        /// GamerGetOnlineReward: Int[0] the reward id, Int[1] the day's count, Int[2] the next mark, Int[3] the
        /// seconds left to it.
        /// </summary>
        static void GetOnlineReward(Gamer gamer, int rewardID, int ticket, List<Message> replies)
        {
            GamerActivityData activity = gamer.ActivityData;
            RewardSource source = OnlineReward(activity.DailyOnlineRewardTimes + 1);
            if (source == null || source.RewardID != rewardID)
            {
                RewardFail(GameExceptionType.RewardNotExist, null, ticket, replies);
                return;
            }
            int onlineTime = gamer.GetTodayOnlineTime();
            activity.NextOnlineRewardTime = OnlineRewardTime(activity.DailyOnlineRewardTimes);
            if (onlineTime < activity.NextOnlineRewardTime)
            {
                RewardFail(GameExceptionType.GamerOnlineRewardIsNotReady, onlineTime.ToString(), ticket, replies);
                return;
            }
            GainReward(gamer, source, ticket, replies);
            activity.DailyOnlineRewardTimes++;
            activity.NextOnlineRewardTime = OnlineRewardTime(activity.DailyOnlineRewardTimes);

            Message msg = new Message(GameLogType.GamerGetOnlineReward, ticket);
            msg.AddInt(rewardID);
            msg.AddInt(activity.DailyOnlineRewardTimes);
            msg.AddInt(activity.NextOnlineRewardTime);
            msg.AddInt(Math.Max(0, activity.NextOnlineRewardTime - onlineTime));
            replies.Add(msg);
        }

        /// <summary>
        /// ExchangeCode(code): a key of the table not used yet gives its reward; GamerExchangedCDKey Int[0] the
        /// reward id.
        /// </summary>
        static void ExchangeCode(Gamer gamer, string code, int ticket, List<Message> replies)
        {
            int rewardID;
            if (string.IsNullOrEmpty(code))
            {
                RewardFail(GameExceptionType.GamerCDKeyIsNull, null, ticket, replies);
                return;
            }
            if (!cdKeyTable.TryGetValue(code, out rewardID))
            {
                RewardFail(GameExceptionType.GamerCDKeyIsInvalid, code, ticket, replies);
                return;
            }
            if (usedCDKeys.Contains(code))
            {
                RewardFail(GameExceptionType.GamerCDKeyHasUsed, code, ticket, replies);
                return;
            }
            usedCDKeys.Add(code);
            GainReward(gamer, SourceCache<RewardSource>.GetSource(rewardID), ticket, replies);

            Message msg = new Message(GameLogType.GamerExchangedCDKey, ticket);
            msg.AddInt(rewardID);
            replies.Add(msg);
        }

        /// <summary>
        /// GetReward(rewardID): a reward the gamer holds in the reward list is given and leaves the list;
        /// RewardRemove and RewardGet carry its id.
        /// </summary>
        static void GetReward(Gamer gamer, int rewardID, int ticket, List<Message> replies)
        {
            Reward reward = gamer.ActivityData.RewardList.Find(r => r.RewardID == rewardID);
            if (reward == null)
            {
                RewardFail(GameExceptionType.RewardNotExist, rewardID.ToString(), ticket, replies);
                return;
            }
            GainReward(gamer, reward, ticket, replies);
            gamer.ActivityData.RewardList.Remove(reward);

            Message remove = new Message(GameLogType.RewardRemove, ticket);
            remove.AddInt(rewardID);
            replies.Add(remove);
            Message msg = new Message(GameLogType.RewardGet, ticket);
            msg.AddInt(rewardID);
            replies.Add(msg);
        }

        /// <summary>
        /// Every reward is paid here (a sign-in's, a quest's, a mail's, an activity's…): its items are given (GiveItem: a
        /// hero card as a hero, HeroAdd, as the reward's screens show it; the rest to the bag), then its values
        /// (GainValues).
        /// </summary>
        static void GainReward(Gamer gamer, IReward reward, int ticket, List<Message> replies)
        {
            List<Item> changed = new List<Item>();
            foreach (Item item in reward.RewardItemList)
            {
                GiveItem(gamer, item, ticket, replies, changed);
            }
            GainValues(gamer, reward.RewardValueList, changed, ticket, replies);
        }

        /// <summary>
        /// The values go to the gamer. DepositGain, as GamerDispatcher.DepositChange reads it: Int[0] the RMB gained,
        /// Int[1] the money, Int[2] one other value type, Int[3] its gain, Obj[0] the items gained (the bag's items
        /// that changed at their new numbers); each further value type takes one more DepositGain.
        /// </summary>
        static void GainValues(Gamer gamer, List<GameValue> values, List<Item> items, int ticket, List<Message> replies)
        {
            foreach (GameValue value in values)
            {
                gamer.ValueList.Change(value.Type, value.Value);
            }
            List<GameValue> others = values.FindAll(v => v.Type != GameValueType.RMB && v.Type != GameValueType.Money);
            int i = 0;
            do
            {
                replies.Add(Deposit(GameLogType.DepositGain,
                    i == 0 ? values.Where(v => v.Type == GameValueType.RMB).Sum(v => v.Value) : 0,
                    i == 0 ? values.Where(v => v.Type == GameValueType.Money).Sum(v => v.Value) : 0,
                    i < others.Count ? others[i].Type : GameValueType.None, i < others.Count ? others[i].Value : 0,
                    i == 0 ? items : new List<Item>(), ticket));
                i++;
            }
            while (i < others.Count);
        }

        static void RewardFail(GameExceptionType type, string value, int ticket, List<Message> replies)
        {
            Message msg = Fail(type, ticket);
            msg.AddString(value ?? string.Empty);
            replies.Add(msg);
        }

        /// <summary>
        /// The day the game counts in, as TimeUtil.ServerRenewTime: a new day starts at GlobalVar.DailyRenewHour; src
        /// holds the rule only on the client's clock (TimeUtil) and inline (GamerHelper.GetTodayOnlineTime's renew time).
        /// </summary>
        static DateTime RenewDay()
        {
            return DateTime.Now.AddHours(-GlobalVar.DailyRenewHour);
        }

        static RewardSource SignReward(int signDay)
        {
            return SourceCache<RewardSource>.GetSourceList().FirstOrDefault(s => s.Type == RewardType.Sign && s.CompareValue == signDay);
        }

        static RewardSource OnlineReward(int number)
        {
            return SourceCache<RewardSource>.GetSourceList().FirstOrDefault(s => s.Type == RewardType.OnlineReward && s.CompareValue == number);
        }

        /// <summary>
        /// The online seconds today at which the day's next online reward is ready: its RelatedValue in minutes
        /// (UISigninManager.initOnline numbers them by CompareValue 1, 2…); when all are taken, the last one's.
        /// </summary>
        static int OnlineRewardTime(int rewardTimes)
        {
            RewardSource next = OnlineReward(rewardTimes + 1) ?? OnlineReward(rewardTimes);
            return next != null ? next.RelatedValue * 60 : 0;
        }
    }
}
