// Stand-in for the game's server: the gacha answers. A draw (Gacha: gachaID) of the tavern or of the limited gacha
// takes its cost (a free draw when its time has come, else its coupons, else its currency, as GachaHelper.GetCost and
// GetGachaTimes count them), rolls its drop group by the table's weights, gives the heroes and items drawn and
// answers as GachaDispatcher.BuyGacha reads it. A limited gacha's points go to its special activity's progress and
// ranking; the activity's group reward, once earned, is taken with GetSecialActivityReward.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        static bool AnswerGacha(Gamer gamer, RequestData request, List<Message> replies)
        {
            switch (request.Type)
            {
                case MessageCode.Gacha:
                    DrawGacha(gamer, Convert.ToInt32(request.VarTable.Get(1)), request.Ticket, replies);
                    return true;
                case MessageCode.GetSecialActivityReward:
                    GetSpecialActivityReward(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), request.Ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gacha(gachaID): DepositPay (0x151) of the cost, HeroAdd (0x301) for each hero drawn, DepositGain (0x150) of
        /// the other items and the gacha's points, for a limited gacha ObjectiveRenew (0x152) of its activity's
        /// progress and RewardAdd (0x1400) when a group is reached, then GachaBuy (0x1001): Obj[0] the Gacha with its
        /// new counts and next free time, Obj[1] the List&lt;Item&gt; drawn.
        /// </summary>
        static void DrawGacha(Gamer gamer, int gachaID, int ticket, List<Message> replies)
        {
            Gacha gacha = gamer.ExtraData.GachaList.Find(g => g.GachaID == gachaID);
            GachaSource source = gacha != null ? gacha.Data : null;
            if (source == null)
            {
                replies.Add(Fail(GameExceptionType.GachaNotFound, ticket));
                return;
            }
            if (gamer.VIPData.Level < source.RequireVIPLevel)
            {
                replies.Add(Fail(GameExceptionType.GamerVIPLevelNotEnough, ticket));
                return;
            }
            SpecialActivity activity = null;
            if (source.RelatedSpecialActivityID > 0)
            {
                activity = World.Server.SpecialActivityList.Find(a => a.SpecialActivityID == source.RelatedSpecialActivityID);
                if (activity == null || activity.RenewStatus() != ActivityStatus.Ongoing)
                {
                    replies.Add(Fail(GameExceptionType.SpecialActivityClosed, ticket));
                    return;
                }
            }
            if (source.MaxDailyNumber > 0 && gacha.DailyTimes >= source.MaxDailyNumber)
            {
                replies.Add(Fail(GameExceptionType.GachaDailyNumberIsMax, ticket));
                return;
            }
            // The hero room, as FarmUIManager.checkHaveEnoughHeroRoom counts it.
            if (gamer.PvEData.HeroList.Count + 1 > gamer.PvEData.MaxHeroSlotNumber)
            {
                replies.Add(Fail(GameExceptionType.HeroIsFull, ticket));
                return;
            }

            // A free draw while its time has come (GetCost is 0), else one coupon (the gacha's ticket item) a drop
            // (GachaUIManager sends the draw for a coupon holder), else the currency; a draw is DropLoopNumber drops.
            int cost = gacha.GetCost(1);
            List<Item> paidItems = new List<Item>();
            int coupons = Math.Max(source.DropLoopNumber, 1);
            if (source.FreeGachaInterval > 0 && cost == 0)
            {
                gacha.NextFreeTime = DateTime.Now.AddMinutes(source.FreeGachaInterval);
            }
            else if (source.EnableTicket && gamer.ItemData.ItemList.Count(source.TicketItemID) >= coupons)
            {
                gamer.ItemData.ItemList.RemoveItem(source.TicketItemID, coupons, ref paidItems);
                cost = 0;
            }
            else if (gamer.GetGachaTimes(source, false) < 1)
            {
                replies.Add(Fail(GachaNotEnough(source.CostType), ticket));
                return;
            }
            if (cost > 0 || paidItems.Count > 0)
            {
                replies.Add(Pay(gamer, source.CostType, cost, paidItems, ticket));
            }

            // The first draw of a gacha rolls its first drop group once, then its drop group.
            List<Item> drawn = new List<Item>();
            for (int i = 0; i < coupons; i++)
            {
                int groupID = gacha.TotalTimes == 0 && i == 0 && source.FirstGachaItemDropGroupID > 0
                    ? source.FirstGachaItemDropGroupID : source.ItemDropGroupID;
                Item item = GachaRoll(SourceCache<ItemDropGroupSource>.GetSource(groupID));
                if (item != null)
                {
                    drawn.Add(item);
                }
            }
            gacha.DailyTimes++;
            gacha.TotalTimes++;

            List<Item> gainedItems = new List<Item>();
            foreach (Item item in drawn)
            {
                GiveItem(gamer, item, ticket, replies, gainedItems);
            }
            GameValueType pointType = GameValueType.None;
            if (source.RewardValue > 0 && source.RewardValueType != GameValueType.None)
            {
                pointType = source.RewardValueType;
                gamer.ValueList.Change(pointType, source.RewardValue);
            }
            if (gainedItems.Count > 0 || pointType != GameValueType.None)
            {
                replies.Add(Deposit(GameLogType.DepositGain, pointType, source.RewardValue, gainedItems, ticket));
            }
            if (activity != null)
            {
                AddActivityPoints(gamer, activity, source.RewardValue, ticket, replies);
            }
            Progress(gamer, ObjectiveTriggerType.GachaAny, 0, ticket, replies);
            Progress(gamer, ObjectiveTriggerType.Gacha, gachaID, ticket, replies);

            Message msg = new Message(GameLogType.GachaBuy, ticket);
            msg.AddObj(gacha);
            msg.AddObj(drawn);
            replies.Add(msg);
        }

        /// <summary>
        /// One drop of the group (Pick), with a number between its MinNumber and MaxNumber; null for an empty group.
        /// </summary>
        static Item GachaRoll(ItemDropGroupSource group)
        {
            ItemDrop drop = group != null ? Pick(group.DropList) : null;
            return drop != null ? new Item(drop.ItemID, random.Next(drop.MinNumber, Math.Max(drop.MinNumber, drop.MaxNumber) + 1)) : null;
        }

        /// <summary>
        /// One of the list, picked by the entries' Chance (IRandom) as weights; the first when none weighs, null for an
        /// empty list. Every weighted draw of the stand-in's (a gacha's drop, a fusion's hero, a shop's good) is this.
        /// </summary>
        static T Pick<T>(List<T> list) where T : IRandom
        {
            int roll = random.Next(list.Sum(i => i.Chance));
            foreach (T item in list)
            {
                roll -= item.Chance;
                if (roll < 0)
                {
                    return item;
                }
            }
            return list.FirstOrDefault();
        }

        /// <summary>
        /// A hero card (at the card's level and rank) joins the hero list as every new hero does (AddHero: HeroAdd, and
        /// the wiki), one a card; any other item goes into the bag, and the slots it changed into gainedItems for a
        /// DepositGain.
        /// </summary>
        static void GiveItem(Gamer gamer, Item item, int ticket, List<Message> replies, List<Item> gainedItems)
        {
            if (item.Data == null)
            {
                return;
            }
            if (item.Data.Type != ItemType.Hero || SourceCache<HeroSource>.GetSource(item.Data.HeroID) == null)
            {
                gamer.ItemData.ItemList.AddItem(item.Clone(), gainedItems);
                return;
            }
            for (int i = 0; i < item.Number; i++)
            {
                Hero hero = NewHero(item.Data.HeroID, Guid.NewGuid());
                hero.Level = item.HeroLevel;
                hero.Rank = item.HeroRank;
                replies.Add(AddHero(gamer, hero, ticket));
            }
        }

        /// <summary>
        /// The points go to the gamer's progress (made with the gamer, World.CreateGamer) of each objective of the
        /// activity that counts gacha points (GachaRewardPoint); the gamer's
        /// ranking is the first group's status, as GamerHelper.getLimitGachaSPActivityScore reads it. A group whose
        /// objective is complete adds its reward once (RewardAdd, Obj[0] the Reward; the game counts its history).
        /// </summary>
        static void AddActivityPoints(Gamer gamer, SpecialActivity activity, int points, int ticket, List<Message> replies)
        {
            foreach (Objective objective in activity.Data.ObjectiveList.Where(o => o.TriggerType == ObjectiveTriggerType.GachaRewardPoint))
            {
                SpecialActivityProgress progress = gamer.SpecialActivityData.ProgressList.Find(p => p.SourceID == activity.SpecialActivityID && p.Group == objective.Group);
                if (progress == null || progress.ObjectiveList.Count == 0)
                {
                    continue;
                }
                ProgressObjective status = progress.ObjectiveList[0];
                status.Status += points;

                Message renew = new Message(GameLogType.ObjectiveRenew, ticket);
                renew.AddInt(ProgressType.SpecialActivity);
                renew.AddString(status.Code);
                renew.AddObj(progress);
                replies.Add(renew);

                Reward earned = status.IsComplete ? EarnActivityReward(gamer, activity, objective.Group) : null;
                if (earned != null)
                {
                    Message add = new Message(GameLogType.RewardAdd, ticket);
                    add.AddObj(earned);
                    replies.Add(add);
                }
            }

            SpecialActivityProgress first = gamer.SpecialActivityData.ProgressList.Find(p => p.SourceID == activity.SpecialActivityID && p.Group == 1);
            if (first != null && first.ObjectiveList.Count > 0)
            {
                SpecialActivityRanking ranking = activity.RankingList.Find(r => r.UniqueID == gamer.GamerID);
                if (ranking == null)
                {
                    ranking = new SpecialActivityRanking { Group = 1, UniqueID = gamer.GamerID };
                    activity.RankingList.Add(ranking);
                }
                ranking.Name = gamer.Name;
                ranking.CompareValue = first.ObjectiveList[0].Status;
            }
        }

        /// <summary>
        /// GetSecialActivityReward(specialActivityID, group): the group's reward the gamer has earned (in its reward
        /// list) is taken: its values and items are given (DepositGain, HeroAdd), then RewardRemove (0x1401, Int[0]
        /// the reward id) as GamerDispatcher.RewardRemoveDone reads it.
        /// </summary>
        static void GetSpecialActivityReward(Gamer gamer, int specialActivityID, int groupNumber, int ticket, List<Message> replies)
        {
            SpecialActivity activity = World.Server.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);
            if (activity == null || activity.RenewStatus() != ActivityStatus.Ongoing || !activity.EnableGetReward)
            {
                replies.Add(Fail(GameExceptionType.SpecialActivityClosed, ticket));
                return;
            }
            SpecialActivityGroup group = activity.Data.GetGroup(groupNumber);
            Reward reward = group != null ? gamer.ActivityData.RewardList.Find(r => r.RewardID == group.RewardID) : null;
            if (reward == null)
            {
                replies.Add(Fail(GameExceptionType.RewardNotExist, ticket));
                return;
            }
            gamer.ActivityData.RewardList.Remove(reward);
            GainReward(gamer, reward, ticket, replies);

            Message msg = new Message(GameLogType.RewardRemove, ticket);
            msg.AddInt(reward.RewardID);
            replies.Add(msg);
        }

        static GameExceptionType GachaNotEnough(GameValueType type)
        {
            switch (type)
            {
                case GameValueType.Money: return GameExceptionType.GamerMoneyNotEnough;
                case GameValueType.RMB: return GameExceptionType.GamerRMBNotEnough;
                default: return GameExceptionType.GamerGameValueNotEnough;
            }
        }
    }
}
