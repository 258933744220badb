/*
 * Static message handlers that read values by position from a Message's typed lists (Str, Int,
 * Dat, Dbl, Obj), mostly write them into the LocalGamer held in LocalCache.Gamer, and usually
 * broadcast a NotifyType through ClientNotifier.Instance().NotifyAll. QueryGamerInfo builds that
 * LocalGamer and stores it. The other handlers that touch the gamer read LocalCache.Gamer without
 * a null check, so they rely on it having run first. Obj entries arrive as byte arrays and become
 * model objects through Deserialize. Event arguments are added with addArgs in a fixed order that
 * listeners must read back in the same order.
 */
using UnityEngine;
using System;
using DrasaNia.Framework;
using CYMEZO.Game;
using System.Collections.Generic;
using model;
using chameleon;
using COTK.Controllers;
using System.Linq;

namespace COTK
{
    /// <summary>
    /// Declares no fields; every piece of shared state it touches lives in LocalCache,
    /// ClientNotifier or the SDK wrappers.
    /// </summary>
    public static class GamerDispatcher
    {
        #region Login,System
        public static void SetSDKInfo(Message msg)
        {
            // The first string is handed unchanged to ChameleonSDK.onLoginRsp; no gamer state is
            // changed and no notification is sent.
            string info = msg.Str.Get<string>(0);
            Debug.Log("receive sdk info...");
            ChameleonSDK.onLoginRsp(info);
        }


        public static void QueryGamerInfo(Message msg)
        {
            Debug.Log("query gamer info");
            // The Str, Int, Dat and Obj indices form a fixed positional layout: Str 0–2, Int 0–19,
            // Dat 0 and Obj 0–14 fill the gamer. A shift on the sending side would silently put
            // values into the wrong fields or fail in Deserialize.
            LocalGamer gamer = new LocalGamer
            {
                GamerID = msg.Str.GetGuid(0),
                Name = msg.Str.Get<string>(1),
                Code = msg.Str.Get<string>(2),
                Gender = (Gender)msg.Int.Get<int>(0),
                Level = msg.Int.Get<int>(1),
                Exp = msg.Int.Get<int>(2),
                Energy = msg.Int.Get<int>(3),
                MaxHeroSlotNumber = msg.Int.Get<int>(4),
                DailyBuyEnergyTimes = msg.Int.Get<int>(5),
                DailyAutoCampaignTimes = msg.Int.Get<int>(6),
                ContinueSignDay = msg.Int.Get<int>(7),
                LastSignDay = msg.Int.Get<int>(8),
                DailyBuyMoneyTimes = msg.Int.Get<int>(9),
                tutorialStep = msg.Int.Get<int>(10),
                TodayOnlineTime = msg.Int.Get<int>(11),
                DailyOnlineRewardTimes = msg.Int.Get<int>(12),
                NextOnlineRewardTime = msg.Int.Get<int>(13),
                ModifyNameTimes = msg.Int.Get<int>(14),
                TotalOnlineTime = msg.Int.Get<int>(15),
                DailySignRewardTimes = msg.Int.Get<int>(16),
                ContinuousLoginDay = msg.Int.Get<int>(17),
                DailyChatTimes = msg.Int.Get<int>(18),
                GroupID = msg.Int.Get<int>(19),


                NextEnergyRestoreTime = msg.Dat.Get<DateTime>(0),

                ValueList = msg.Obj.Get<byte[]>(0).Deserialize<List<GameValue>>(),
                QuestList = msg.Obj.Get<byte[]>(1).Deserialize<List<QuestProgress>>(),
                QuestHistoryList = msg.Obj.Get<byte[]>(2).Deserialize<List<int>>(),
                ItemList = msg.Obj.Get<byte[]>(3).Deserialize<List<Item>>(),
                HeroList = msg.Obj.Get<byte[]>(4).Deserialize<List<Hero>>().ToContainerList(),
                FormationGroupList = msg.Obj.Get<byte[]>(5).Deserialize<List<FormationGroup>>(),
                CampaignHistoryList = msg.Obj.Get<byte[]>(6).Deserialize<List<CampaignHistory>>(),
                MailList = msg.Obj.Get<byte[]>(7).Deserialize<List<MailRecord>>(),
                VIPData = msg.Obj.Get<byte[]>(8).Deserialize<GamerVIPData>(),
                Passport = msg.Obj.Get<byte[]>(9).Deserialize<Passport>(),
                RewardList = msg.Obj.Get<byte[]>(10).Deserialize<List<Reward>>(),
                RewardHistoryList = msg.Obj.Get<byte[]>(11).Deserialize<List<RewardHistory>>(),
                LegendHistoryList = msg.Obj.Get<byte[]>(12).Deserialize<List<LegendHistory>>(),

                SpecialActivityData = msg.Obj.Get<byte[]>(13).Deserialize<GamerSpecialActivityData>(),
                TowerData = msg.Obj.Get<byte[]>(14).Deserialize<GamerTowerData>()
            };
            // Str 3 and Dat 1 are not part of the gamer and are read after it is built.
            LocalCache.Server.Version = msg.Str.Get<string>(3);
            // The offset is server time minus local DateTime.Now, so a server clock reading
            // 12:00:05 against a local 12:00:00 stores +5 seconds.
            LocalCache.Server.ServerTimeDiff = msg.Dat.Get<DateTime>(1) - DateTime.Now;

            // Runs after ServerTimeDiff is stored and before the new gamer is published to
            // LocalCache.
            GameManager.getInstance().getConfig().refreshTimeConfig.Update();

            // The item list is cleaned before the gamer becomes visible through LocalCache.Gamer.
            gamer.ItemList.CleanUp();
            LocalCache.Gamer = gamer;

            // 移除空任务
            gamer.QuestList.RemoveAll (q => q.Data == null);
            // The quest list is the same object the cache now holds, so the removal above is seen
            // through LocalCache.Gamer even though it runs after the assignment.
            string name = gamer.Name;
            StatisticTools.Login((string)name, (int)gamer.Level, LocalCache.serverID);

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerLogin);

            // The argument is NextOnlineRewardTime minus TodayOnlineTime, for example 600 − 450 =
            // 150 still to go before the next online reward.
            GameEvent e = new GameEvent();
            e.addArgs(gamer.NextOnlineRewardTime-gamer.TodayOnlineTime);
            ClientNotifier.Instance().NotifyAll(NotifyType.RefreshOnlineRewardTime,e);
            COTK.Plugin.NotifyUtil.InitNotification();
        }

        public static void GainExp(Message msg)
        {
            int level = msg.Int.Get<int>(0);
            int exp = msg.Int.Get<int>(1);
            int gainExp = msg.Int.Get<int>(2);
            // Total experience arrives in the Dbl list, unlike GainVIPExp, which takes its total
            // from the Int list.
            double totalExp = msg.Dbl.Get<double>(0);

            LocalGamer gamer = LocalCache.Gamer;
            // A non-positive gain returns before anything is stored, so level and experience stay
            // as they were and no event is sent.
            if (gainExp <= 0) return;
            gamer.Level = level;
            // Convert.ToInt32 rounds the double to the nearest integer with ties going to even
            // (1234.5 becomes 1234) and throws OverflowException outside the int range.
            gamer.Exp = Convert.ToInt32(totalExp);

            // Listeners get Int 1 and the gain, while gamer.Exp receives the converted total.
            GameEvent e = new GameEvent();
            e.addArgs(exp);
            e.addArgs(gainExp);
            
            ClientNotifier.Instance().NotifyAll(NotifyType.GamerGainExp, e);
        }

        public static void GainVIPExp(Message msg)
        {
            int level = msg.Int.Get<int>(0);
            int exp = msg.Int.Get<int>(1);
            int gainExp = msg.Int.Get<int>(2);
            int totalExp = msg.Int.Get<int>(3);

            LocalGamer gamer = LocalCache.Gamer;
            // As in GainExp, a gain of zero or less changes nothing and sends nothing.
            if (gainExp <= 0) return;
            gamer.VIPData.Level = level;
            gamer.VIPData.Exp = totalExp;

            GameEvent e = new GameEvent();
            e.addArgs(exp);
            e.addArgs(gainExp);

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerGainVIPExp, e);
        }
        #endregion

        #region Gamer

        public static void ChangeEnergy(Message msg)
        {
            // Int 0 is the new absolute energy written to the gamer; Int 1 is only forwarded to
            // listeners.
            int energy = msg.Int.Get<int>(0);
            int num = msg.Int.Get<int>(1);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.Energy = energy;

            GameEvent e = new GameEvent();
            e.addArgs(num);

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeEnergy, e);
        }

        public static void RestoreEnergy(Message msg)
        {
            DateTime time = msg.Dat.Get<DateTime>(0);
            int energy = msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.Energy = energy;
            gamer.NextEnergyRestoreTime = time;

            GameEvent e = new GameEvent();
            // Reuses GamerChangeEnergy with 0 where ChangeEnergy passes its second integer.
            e.addArgs(0);

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeEnergy, e);
        }

        public static void BuyEnergy(Message msg)
        {
            int buyTimes = msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;
            // Only the daily purchase count is stored, and no notification is sent.
            gamer.DailyBuyEnergyTimes = buyTimes;
        }

        public static void BuyMoney(Message msg)
        {
            int buyTimes = msg.Int.Get<int>(0);
            // Neither money figure is written to the gamer here; both are only passed on in the
            // event, gain first.
            int gainMoney = msg.Int.Get<int>(1);
            int totalMoney = msg.Int.Get<int>(2);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.DailyBuyMoneyTimes = buyTimes;

            GameEvent e = new GameEvent();
            e.addArgs(gainMoney);
            e.addArgs(totalMoney);

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerBuyMoney, e);
        }

        #endregion

        #region Sign,Online,Vip
        public static void DailyRenew(Message msg)
        {
            // Removes every quest whose Data.Type is Daily, then calls
            // DataSender.RefreshGamerInfo.
            LocalCache.Gamer.QuestList.RemoveAll(q => q.Data.Type == QuestType.Daily);
            DataSender.RefreshGamerInfo();
        }

        public static void Sign(Message msg)
        {
            int signDay = msg.Int.Get<int>(0);
            int lastSignDay = msg.Int.Get<int>(1);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.ContinueSignDay = signDay;
            gamer.LastSignDay = lastSignDay;
            // The sign reward counter is incremented locally, not read from the message.
            gamer.DailySignRewardTimes++;

            ClientNotifier.Instance().NotifyAll(NotifyType.GamerSign);
        }

        public static void GetOnlineReward(Message msg)
        {
            int index = msg.Int.Get<int>(0);
            int times = msg.Int.Get<int>(1);
            int nextTime = msg.Int.Get<int>(2);

            int time = msg.Int.Get<int>(3);
            // Int 0 is an index looked up through SourceCache<RewardSource>, and the resolved
            // source, not the index, is sent to listeners.
            RewardSource source = SourceCache<RewardSource>.GetSource(index);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.DailyOnlineRewardTimes = times;
            gamer.NextOnlineRewardTime = nextTime;
            GameEvent e = new GameEvent();
            e.addArgs(source);
            // Two events go out in order, GetOnlineReward with the source and then
            // RefreshOnlineRewardTime with Int 3. QueryGamerInfo instead sends a computed
            // difference with that second event.
            ClientNotifier.Instance().NotifyAll(NotifyType.GetOnlineReward,e);

            GameEvent d = new GameEvent();
            d.addArgs(time);
            ClientNotifier.Instance().NotifyAll(NotifyType.RefreshOnlineRewardTime, d);
        }

        public static void BuyMonthVIP(Message msg)
        {
            DateTime time = msg.Dat.Get<DateTime>(0);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.VIPData.MonthVIPExpireTime = time;
            
            ClientNotifier.Instance().NotifyAll(NotifyType.GamerBuyMonthVIP);
        }

        public static void BuyRMB(Message msg)
        {
            int addRMB = msg.Int.Get<int>(0);
            int productID = msg.Int.Get<int>(1);

            LocalGamer gamer = LocalCache.Gamer;

            // Candidates are charge rewards whose Index is −1 or equals the product ID and whose
            // Number is above zero; the one with the highest Factor wins. With {Index −1, Factor
            // 2, Number 1} and {Index 5, Factor 3, Number 2}, product 5 picks the second entry.
            ChargeReward reward = gamer.VIPData.ChargeRewardList.FindAll(r => (r.Index == -1 || r.Index == productID) && r.Number > 0).OrderByDescending(r => r.Factor).FirstOrDefault();
            // ChargeReward is compared with null, so it is a reference type and the decrement
            // changes the entry inside ChargeRewardList. Product ID 0 never decrements.
            if (productID != 0 && reward != null)
                reward.Number--;

            // The charged total grows by the added amount whether or not a charge reward matched.
            gamer.VIPData.ChargedRMB += addRMB;

            GameEvent e = new GameEvent();
            e.addArgs(addRMB);
            // The flag is true only when a matching reward still has uses left after any
            // decrement; in the example above it goes from 2 to 1, so true.
            e.addArgs(reward != null && reward.Number > 0);
            ClientNotifier.Instance().NotifyAll(NotifyType.GamerBuyRMB, e);
        }

        public static void ExchangedCDKey(Message msg)
        {
            int rewardID = msg.Int.Get<int>(0);
            LocalGamer gamer = LocalCache.Gamer;
            GameEvent e = new GameEvent();
            // Only the reward ID from Int 0 is forwarded; the gamer is not changed.
            e.addArgs(rewardID);
            ClientNotifier.Instance().NotifyAll(NotifyType.GetExchangeReward, e);
        }

        #endregion


        #region Reward
        public static void GetReward(Message msg)
        {
            int rewardID = msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;
            gamer.RewardList.Find(r => r.RewardID == rewardID);
            GameEvent e = new GameEvent();
            // Broadcasts RewardGet with the reward ID from Int 0.
            e.addArgs(rewardID);
            ClientNotifier.Instance().NotifyAll(NotifyType.RewardGet, e);
        }

        public static void AddReward(Message msg)
        {
            Reward reward = msg.Obj.Get<byte[]>(0).Deserialize<Reward>();

            LocalGamer gamer = LocalCache.Gamer;
            // List.Add does not check for an existing reward with the same ID.
            gamer.RewardList.Add(reward);

            // Finds the history for this reward or creates and appends one, then bumps both
            // counters, so a first grant leaves DailyNumber and TotalNumber at 1.
            RewardHistory history = gamer.RewardHistoryList.Find(rh => rh.RewardID == reward.RewardID);
            if(history==null)
            {
                history = new RewardHistory() { RewardID=reward.RewardID};
                gamer.RewardHistoryList.Add(history);
            }
            history.DailyNumber++;
            history.TotalNumber++;

            GameEvent e = new GameEvent();
            e.addArgs(reward);

            ClientNotifier.Instance().NotifyAll(NotifyType.RewardAdd, e);
        }

        public static void AddRewardHistory(Message msg)
        {
            // Same find-or-create step as AddReward, without adding a reward, and listeners
            // receive the history object itself.
            int rewardID = msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;
            RewardHistory history = gamer.RewardHistoryList.Find(rh => rh.RewardID == rewardID);
            if (history == null)
            {
                history = new RewardHistory() { RewardID = rewardID };
                gamer.RewardHistoryList.Add(history);
            }
            history.DailyNumber++;
            history.TotalNumber++;

            GameEvent e = new GameEvent();
            e.addArgs(history);
            ClientNotifier.Instance().NotifyAll(NotifyType.RewardAddHistory, e);
        }
        #endregion

        #region Gamer

        public static void ChangeName(Message msg)
        {
            string name=msg.Str.Get<string>(0);
            int times=msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;
            // Both the new name and the server's rename count are stored before GamerChangeName is
            // sent.
            gamer.Name = name;
            gamer.ModifyNameTimes = times;
            ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeName);
        }

        public static void RewardRemoveDone(Message msg)
        {
            int rewardID = msg.Int.Get<int>(0);

            LocalGamer gamer = LocalCache.Gamer;

            // Find returns null when no reward has this ID; List.Remove(null) then finds nothing
            // and returns false, and the event is still sent.
            Reward reward=gamer.RewardList.Find(it=>it.RewardID==rewardID);

            gamer.RewardList.Remove(reward);

            GameEvent e = new GameEvent();
            e.addArgs(rewardID);
            ClientNotifier.Instance().NotifyAll(NotifyType.RewardRemoveDone, e);
        }
        #endregion

        #region Backpack

        public static void DepositChange(Message msg)
        {
            // When the message type equals 337, every rmb, money, value and item amount below is
            // subtracted instead of added. Events still carry the unsigned amount.
            bool isNegative = msg.Type == 337;
            int rmb = msg.Int.Get<int>(0);
            int money = msg.Int.Get<int>(1);
            GameValueType valueType = (GameValueType)msg.Int.Get<int>(2);
            int value = msg.Int.Get<int>(3);
            List<Item> itemList = msg.Obj.Get<byte[]>(0).Deserialize<List<Item>>();

            LocalGamer gamer = LocalCache.Gamer;

            // Zero amounts and GameValueType.None are skipped entirely, so they neither touch
            // ValueList nor raise an event.
            if (rmb != 0)
            {
                // With the subtracting type and rmb 50, ValueList.Change gets −50 while listeners
                // receive 50.
                gamer.ValueList.Change(GameValueType.RMB, isNegative ? -rmb : rmb);
                GameEvent e1 = new GameEvent();
                e1.addArgs(rmb);
                ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeRMB, e1);
            }

            if (money != 0)
            {
                gamer.ValueList.Change(GameValueType.Money, isNegative ? -money : money);
                GameEvent e2 = new GameEvent();
                e2.addArgs(money);
                ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeMoney, e2);
            }

            if (valueType !=GameValueType.None)
            {
                gamer.ValueList.Change(valueType, isNegative ? -value : value);
                GameEvent e3 = new GameEvent();
                e3.addArgs(valueType);
                e3.addArgs(value);
                ClientNotifier.Instance().NotifyAll(NotifyType.GamerChangeGameValue, e3);
            }

            if (itemList.Count > 0)
            {
                foreach (Item item in itemList)
                {
                    // Items are matched by SlotKey. When subtracting, the incoming number is taken
                    // off the local count; otherwise the local count is replaced, so local 10 with
                    // incoming 3 becomes 7 or 3.
                    Item localItem = gamer.ItemList.GetItemBySlotKey(item.SlotKey);
                    if (localItem != null)
                    {
                        if (isNegative)
                        {
                            localItem.Number -= item.Number;
                        }
                        else
                        {
                            localItem.Number = item.Number;
                        }
                        // A count at or below zero removes the slot from the list.
                        if (localItem.Number <= 0)
                        {
                            gamer.ItemList.Remove(localItem);
                        }
                    }
                    else if (item.Data != null)
                    {
                        gamer.ItemList.AddItem(item);
                    }
                }
                // Sent once after the whole list is applied, and only when the list was not empty.
                ClientNotifier.Instance().NotifyAll(NotifyType.ItemListUpdate);
            }


        }

        #endregion

        #region Objective
        public static void ObjectiveRenew(Message msg)
        {
            ProgressType type = (ProgressType)msg.Int.Get<int>(0);
            string code = msg.Str.Get<string>(0);
            LocalGamer gamer = LocalCache.Gamer;
            switch (type)
            {
                case ProgressType.Quest:
                    QuestProgress qp = msg.Obj.Get<byte[]>(0).Deserialize<QuestProgress>();
                    // Quests are matched by SourceID; an unknown quest ends the case with no
                    // change and no event.
                    QuestProgress localQuest = gamer.QuestList.Find(q => q.SourceID == qp.SourceID);
                    if (localQuest == null)
                        break;
                    localQuest.ObjectiveList = qp.ObjectiveList;
                    GameEvent e = new GameEvent();
                    e.addArgs(localQuest);
                    // The second argument is the objective whose Code equals Str 0, or null when
                    // none in the new list matches.
                    e.addArgs(localQuest.ObjectiveList.Find(obj => obj.Code == code));
                    ClientNotifier.Instance().NotifyAll(NotifyType.QuestObjectiveRenew, e);
                    break;
                case ProgressType.SpecialActivity:
                    SpecialActivityProgress sp = msg.Obj.Get<byte[]>(0).Deserialize<SpecialActivityProgress>();
                    // Special-activity progress is matched on both SourceID and Group, its
                    // objective list is replaced, and no notification follows. Other progress
                    // types fall through the switch with no effect.
                    SpecialActivityProgress localSp = gamer.SpecialActivityData.ProgressList.Find(q => q.SourceID == sp.SourceID && sp.Group == q.Group);
                    localSp.ObjectiveList = sp.ObjectiveList;
                    break;
                    
            }

        }
        #endregion  

        public static void RegistSuccess(Message msg)
        {
            // Only broadcasts RegistSuccess; nothing is read from the message.
            ClientNotifier.Instance().NotifyAll(NotifyType.RegistSuccess);
        }
    }
}
