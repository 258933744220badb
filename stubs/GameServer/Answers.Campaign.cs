// Stand-in for the game's server: the campaign answers. Entering a stage (EnterCampaign_New) hands out the
// BattleInfo of the fight that the game runs in its ARENA scene, and keeps it as the gamer's CurrentBattleInfo;
// InformResult takes the BattleResult of that fight and pays it out; BattleRush_New sweeps a stage won with
// three stars; ResetCampaign renews an elite stage's daily count. A win that stars a whole chapter grants the chapter's
// star reward; GetReward (a reward the gamer holds) and the level-up rewards a level gained brings are the reward
// answers'.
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
        /// The group of the gamer's heroes in a BattleInfo: an odd group is the attacking side.
        /// </summary>
        const int ATTACKER_GROUP = 1;

        /// <summary>
        /// The sweep coupon (ItemHelper.getRushCoupon).
        /// </summary>
        const int RUSH_COUPON_ITEM_ID = 551;

        /// <summary>
        /// The sweeps each gamer made today; Gamer keeps no such count.
        /// </summary>
        static Dictionary<Guid, int> dailyAutoCampaignTimes = new Dictionary<Guid, int>();

        /// <summary>
        /// The one random source of every area's draws.
        /// </summary>
        static readonly Random random = new Random();

        static bool AnswerCampaign(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.EnterCampaign_New:
                    EnterCampaign(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.InformResult:
                    InformResult(gamer, request.ObjectTable.Get(1).Deserialize<BattleResult>(), ticket, replies);
                    return true;
                case MessageCode.BattleRush_New:
                    BattleRush(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.ResetCampaign:
                    ResetCampaign(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// EnterCampaign_New(campaignID, formationGroup): a stage open to the gamer, within its daily count, with the
        /// energy it costs. The energy is taken, the attempt counted, and the BattleInfo (the group's heroes against
        /// the stage's battle, its money and its drops) kept until the result comes. Replies GamerChangeEnergy, then
        /// CampaignEnter (Obj[0] the CampaignHistory, Obj[1] the BattleInfo).
        /// </summary>
        static void EnterCampaign(Gamer gamer, int campaignID, int group, int ticket, List<Message> replies)
        {
            CampaignSource source = SourceCache<CampaignSource>.GetSource(campaignID);
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == group);
            CampaignHistory history = gamer.PvEData.CampaignHistoryList.Find(h => h.CampaignID == campaignID);
            if (source == null || !IsOpen(gamer, source))
            {
                replies.Add(Fail(GameExceptionType.CampaignEntryNotOpen, ticket));
                return;
            }
            if (source.DailyMaxNumber > 0 && history != null && history.DailyTimes >= source.DailyMaxNumber)
            {
                replies.Add(Fail(GameExceptionType.CampaignDailyNumberIsMax, ticket));
                return;
            }
            if (gamer.PvEData.Energy < source.CostEnergy)
            {
                replies.Add(Fail(GameExceptionType.GamerEnergyNotEnough, ticket));
                return;
            }
            if (formation == null || formation.HeroList.Count == 0)
            {
                replies.Add(Fail(GameExceptionType.CampaignRuleInvalid, ticket));
                return;
            }

            replies.Add(ChangeEnergy(gamer, -source.CostEnergy, ticket));
            if (history == null)
            {
                history = new CampaignHistory { CampaignID = campaignID };
                gamer.PvEData.CampaignHistoryList.Add(history);
            }
            history.DailyTimes++;
            history.TotalTimes++;

            BattleInfo info = NewBattleInfo(gamer, source);
            info.GroupList.Add(HeroGroup(gamer, formation, ATTACKER_GROUP));
            // The gem revives the gamer made today, as the battle's revive dialog reads it: OpenReviveDialog offers one
            // while Calculation.GetBattleReviveTimes is more than these and the battle's own.
            info.Var.DailyReviveTimes = gamer.PvEData.DailyReviveTimes;
            info.Var.Energy = gamer.PvEData.Energy;
            gamer.CurrentBattleInfo = info;

            Message msg = new Message(GameLogType.CampaignEnter, ticket);
            msg.AddObj(history);
            msg.AddObj(info);
            replies.Add(msg);
        }

        /// <summary>
        /// A stage is open at its required level once every stage it requires has been won.
        /// </summary>
        static bool IsOpen(Gamer gamer, CampaignSource source)
        {
            return gamer.Level >= source.RequireLevel
                && source.RequireCampaignList.TrueForAll(id => gamer.PvEData.CampaignHistoryList.Has(h => h.CampaignID == id && h.WinTimes > 0));
        }

        /// <summary>
        /// A formation group's heroes as a BattleInfo's group, at full HP.
        /// </summary>
        static BattleGroupInfo HeroGroup(Gamer gamer, FormationGroup formation, int group)
        {
            BattleGroupInfo heroes = new BattleGroupInfo { Group = group, GamerName = gamer.Name, UsingFormationID = formation.FormationID };
            foreach (FormationHero fhero in formation.HeroList)
            {
                Hero hero = gamer.PvEData.HeroList.Find(h => h.UniqueID == fhero.HeroUniqueID);
                if (hero == null)
                {
                    continue;
                }
                heroes.HeroInfoList.Add(new BattleHeroInfo
                {
                    LineIndex = fhero.LineIndex,
                    Column = fhero.Column,
                    MobID = SourceCache<HeroSource>.GetSource(hero.HeroID).MobID,
                    Level = hero.Level,
                    Rank = hero.Rank,
                    EquipList = hero.EquipList,
                    SkillList = hero.SkillList,
                    IsLeader = fhero.IsLeader,
                    // A hero with HP 0 counts as dead (BattleUnitGroupHelper.GetWaveList); -1 is a hero at full HP.
                    HP = -1,
                });
            }
            return heroes;
        }

        /// <summary>
        /// A run of the stage's battle: its money and other values (the exp is Calculation.GetCampaignRewardExp,
        /// which the game adds itself) and the drops that came out of the stage's drop lists.
        /// </summary>
        static BattleInfo NewBattleInfo(Gamer gamer, CampaignSource source)
        {
            BattleInfo info = new BattleInfo { UniqueID = Guid.NewGuid(), BattleID = source.BattleID, Type = BattleType.Campaign };
            info.Var.CampaignID = source.CampaignID;
            info.ValueList = source.RewardList.Where(v => v.Type != GameValueType.Exp).Select(v => new GameValue { Type = v.Type, Value = v.Value }).ToList();
            info.DropList = RollDrops(source.HeroDropList.Concat(source.ItemDropList).ToList());
            return info;
        }

        /// <summary>
        /// The battle handed out to the gamer, taken off it, when the result names it; else null and a Fail
        /// BattleGamerNotExist.
        /// </summary>
        static BattleInfo TakeBattle(Gamer gamer, BattleResult result, int ticket, List<Message> replies)
        {
            BattleInfo info = gamer.CurrentBattleInfo;
            if (info == null || result == null || info.UniqueID != result.BattleID)
            {
                replies.Add(Fail(GameExceptionType.BattleGamerNotExist, ticket));
                return null;
            }
            gamer.CurrentBattleInfo = null;
            return info;
        }

        /// <summary>
        /// InformResult(BattleResult) of the battle the gamer entered. A win counts in the stage's history with its
        /// stars (the best kept) and pays the battle's exp, values and drops; a loss counts as played. The gem revives
        /// made in the fight (RMBReviveTimes, the n-th for BattleConstants.REVIVE_COST * n gems, as InBattleState's
        /// RMBReviveAll asks) are paid, within the VIP level's revives a day (Calculation.GetBattleReviveTimes), or the
        /// result is refused (GamerVIPLevelNotEnough, GamerRMBNotEnough). Replies DepositPay for the revives,
        /// GamerGainExp (GainExp, after GamerChangeEnergy for a level gained), DepositGain, CampaignRenewHistory, then
        /// BattleResult (Obj[0] the heroes the wiki met for the first time).
        /// </summary>
        static void InformResult(Gamer gamer, BattleResult result, int ticket, List<Message> replies)
        {
            int reviveCost = 0;
            for (int i = 1; result != null && i <= result.RMBReviveTimes; i++)
            {
                reviveCost += COTK.Models.BattleConstants.REVIVE_COST * i;
            }
            if (reviveCost > 0 && gamer.PvEData.DailyReviveTimes + result.RMBReviveTimes > Calculation.Instance().GetBattleReviveTimes(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.GamerVIPLevelNotEnough, ticket));
                return;
            }
            if (gamer.ValueList.Get(GameValueType.RMB) < reviveCost)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }
            BattleInfo info = TakeBattle(gamer, result, ticket, replies);
            if (info == null)
            {
                return;
            }
            CampaignSource source = SourceCache<CampaignSource>.GetSource(info.Var.CampaignID);
            CampaignHistory history = gamer.PvEData.CampaignHistoryList.Find(h => h.CampaignID == info.Var.CampaignID);

            if (reviveCost > 0)
            {
                gamer.PvEData.DailyReviveTimes += result.RMBReviveTimes;
                replies.Add(PayRMB(gamer, reviveCost, ticket));
            }

            if (result.HasWin)
            {
                history.WinTimes++;
                history.StarLevel = Math.Max(history.StarLevel, Math.Min(3, Math.Max(1, result.StarLevel)));
                GainExp(gamer, Calculation.Instance().GetCampaignRewardExp(source), ticket, replies);
                replies.Add(Gain(gamer, info, history, ticket));
                GrantChapterReward(gamer, source, ticket, replies);
                Progress(gamer, ObjectiveTriggerType.CompleteCampaign, 0, ticket, replies);
                Progress(gamer, ObjectiveTriggerType.CompleteCampaign_StarLevel, source.CampaignID, ticket, replies);
            }

            Message renew = new Message(GameLogType.CampaignRenewHistory, ticket);
            renew.AddObj(history);
            replies.Add(renew);

            List<int> newWikiList = result.HeroWikiList.Distinct()
                .Where(id => SourceCache<HeroSource>.GetSource(id) != null && !gamer.PvEData.WikiList.Has(w => w.HeroID == id))
                .ToList();
            gamer.PvEData.WikiList.RenewWiki(newWikiList, WikiStatus.Grey);
            Message wiki = new Message(GameLogType.BattleResult, ticket);
            wiki.AddObj(newWikiList);
            replies.Add(wiki);
        }

        /// <summary>
        /// Pays a battle's values and drops into the gamer (the drops recorded in the stage's drop history):
        /// DepositGain with the money, one other value and the item slots as they now stand.
        /// </summary>
        static Message Gain(Gamer gamer, BattleInfo info, CampaignHistory history, int ticket)
        {
            int rmb = 0, money = 0;
            foreach (GameValue value in info.ValueList)
            {
                gamer.ValueList.Change(value.Type, value.Value);
                if (value.Type == GameValueType.RMB) rmb += value.Value;
                if (value.Type == GameValueType.Money) money += value.Value;
            }
            List<Item> trackList = new List<Item>();
            foreach (Item drop in info.DropList)
            {
                gamer.ItemData.ItemList.AddItem(new Item { ItemID = drop.ItemID, Number = drop.Number }, trackList);
                if (!history.DropHistoryList.Contains(drop.ItemID))
                {
                    history.DropHistoryList.Add(drop.ItemID);
                }
            }
            return Deposit(GameLogType.DepositGain, rmb, money, trackList.Distinct().ToList(), ticket);
        }

        /// <summary>
        /// DepositGain/DepositPay as GamerDispatcher.DepositChange reads it: Int[0] gems, Int[1] money, Int[2] another
        /// value's type and Int[3] its amount, Obj[0] the items (a gain: the slots' new numbers; a pay: the numbers taken).
        /// </summary>
        static Message Deposit(GameLogType type, int rmb, int money, GameValueType valueType, int value, List<Item> itemList, int ticket)
        {
            Message msg = new Message(type, ticket);
            msg.AddInt(rmb);
            msg.AddInt(money);
            msg.AddInt(valueType);
            msg.AddInt(value);
            msg.AddObj(itemList);
            return msg;
        }

        /// <summary>
        /// The same with gems and money only.
        /// </summary>
        static Message Deposit(GameLogType type, int rmb, int money, List<Item> itemList, int ticket)
        {
            return Deposit(type, rmb, money, GameValueType.None, 0, itemList, ticket);
        }

        /// <summary>
        /// The same with one value, in its own slot: gems, money or another value.
        /// </summary>
        static Message Deposit(GameLogType type, GameValueType valueType, int value, List<Item> itemList, int ticket)
        {
            bool other = valueType != GameValueType.RMB && valueType != GameValueType.Money && valueType != GameValueType.None;
            return Deposit(type, valueType == GameValueType.RMB ? value : 0, valueType == GameValueType.Money ? value : 0,
                other ? valueType : GameValueType.None, other ? value : 0, itemList, ticket);
        }

        /// <summary>
        /// A payment of one value (gems, money or another), with the items taken: DepositPay. Every payment of gems
        /// comes here, and gems paid count as used (VIPData.UsedRMB, the used-gems ladder's).
        /// </summary>
        static Message Pay(Gamer gamer, GameValueType valueType, int value, List<Item> itemList, int ticket)
        {
            gamer.ValueList.Change(valueType, -value);
            if (valueType == GameValueType.RMB)
            {
                gamer.VIPData.UsedRMB += value;
            }
            return Deposit(GameLogType.DepositPay, valueType, value, itemList, ticket);
        }

        /// <summary>
        /// The same for gems alone.
        /// </summary>
        static Message PayRMB(Gamer gamer, int cost, int ticket)
        {
            return Pay(gamer, GameValueType.RMB, cost, new List<Item>(), ticket);
        }

        /// <summary>
        /// GamerChangeEnergy as GamerDispatcher.ChangeEnergy reads it: Int[0] the energy, Int[1] the change.
        /// </summary>
        static Message ChangeEnergy(Gamer gamer, int change, int ticket)
        {
            gamer.PvEData.Energy += change;
            Message msg = new Message(GameLogType.GamerChangeEnergy, ticket);
            msg.AddInt(gamer.PvEData.Energy);
            msg.AddInt(change);
            return msg;
        }

        /// <summary>
        /// Fail as CoreDispatcher.Error reads it: Int[0] the GameExceptionType.
        /// </summary>
        static Message Fail(GameExceptionType type, int ticket)
        {
            Message msg = new Message(GameLogType.Fail, ticket);
            msg.AddInt(type);
            return msg;
        }

        /// <summary>
        /// BattleRush_New(campaignID, times): a sweep of a stage the gamer won with three stars (not a time-limited
        /// one), within the stage's daily count, with the energy of every run, paid with a sweep coupon a run or else
        /// GlobalVar.AutoCampaignRMBCost gems a run. Sweeps for gems are held to the VIP level's sweeps a day
        /// (Calculation.GetDailyMaxAutoCampaignTimes, none at VIP 0); coupons lift that, as the chapter list shows a
        /// three-star stage's sweep to a gamer of any VIP level who holds coupons (PopBattleChapterListManager). Each
        /// run is a BattleInfo of the stage's money and drops, paid out with its exp. Replies GamerChangeEnergy,
        /// DepositPay, GamerGainExp, DepositGain, then CampaignAuto (Int[0] the stage, Int[1] the runs, Obj[0] the
        /// BattleInfos), which counts the runs in the game's history.
        /// </summary>
        static void BattleRush(Gamer gamer, int campaignID, int times, int ticket, List<Message> replies)
        {
            CampaignSource source = SourceCache<CampaignSource>.GetSource(campaignID);
            CampaignHistory history = gamer.PvEData.CampaignHistoryList.Find(h => h.CampaignID == campaignID);
            int autoTimes = dailyAutoCampaignTimes.Get(gamer.GamerID, 0);
            int couponNumber = gamer.ItemData.ItemList.Count(RUSH_COUPON_ITEM_ID);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (source == null || history == null || history.WinTimes <= 0)
                refusal = GameExceptionType.CampaignHasNoWinHistory;
            else if (source.Type == CampaignType.TimeLimit || times <= 0)
                refusal = GameExceptionType.CampaignCannotAuto;
            else if (history.StarLevel < 3)
                refusal = GameExceptionType.CampaignAutoRequireStarLevel;
            else if (source.DailyMaxNumber > 0 && history.DailyTimes + times > source.DailyMaxNumber)
                refusal = GameExceptionType.CampaignDailyNumberIsMax;
            else if (couponNumber < times && autoTimes + times > Calculation.Instance().GetDailyMaxAutoCampaignTimes(gamer.VIPData.Level))
                refusal = GameExceptionType.CampaignDailyAutoNumberIsMax;
            else if (gamer.PvEData.Energy < source.CostEnergy * times)
                refusal = GameExceptionType.GamerEnergyNotEnough;
            else if (couponNumber < times && gamer.ValueList.Get(GameValueType.RMB) < GlobalVar.AutoCampaignRMBCost * times)
                refusal = GameExceptionType.GamerRMBNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            replies.Add(ChangeEnergy(gamer, -source.CostEnergy * times, ticket));
            if (couponNumber >= times)
            {
                List<Item> used = new List<Item>();
                gamer.ItemData.ItemList.RemoveItem(RUSH_COUPON_ITEM_ID, times, ref used);
                replies.Add(Deposit(GameLogType.DepositPay, 0, 0, used, ticket));
            }
            else
            {
                replies.Add(PayRMB(gamer, GlobalVar.AutoCampaignRMBCost * times, ticket));
            }
            history.DailyTimes += times;
            history.TotalTimes += times;
            dailyAutoCampaignTimes[gamer.GamerID] = autoTimes + times;

            List<BattleInfo> runs = new List<BattleInfo>();
            BattleInfo all = new BattleInfo();
            for (int i = 0; i < times; i++)
            {
                BattleInfo run = NewBattleInfo(gamer, source);
                runs.Add(run);
                all.ValueList.AddRange(run.ValueList);
                all.DropList.AddRange(run.DropList);
            }
            GainExp(gamer, Calculation.Instance().GetCampaignRewardExp(source) * times, ticket, replies);
            replies.Add(Gain(gamer, all, history, ticket));

            Message msg = new Message(GameLogType.CampaignAuto, ticket);
            msg.AddInt(campaignID);
            msg.AddInt(times);
            msg.AddObj(runs);
            replies.Add(msg);
        }

        /// <summary>
        /// ResetCampaign(campaignID): an elite stage's daily count starts again, within the VIP level's resets a day
        /// (Calculation.GetEliteCampaignResetTimes), for Calculation.GetEliteCampaignResetCost gems. Replies
        /// DepositPay and CampaignRenewHistory.
        /// </summary>
        static void ResetCampaign(Gamer gamer, int campaignID, int ticket, List<Message> replies)
        {
            CampaignSource source = SourceCache<CampaignSource>.GetSource(campaignID);
            CampaignHistory history = gamer.PvEData.CampaignHistoryList.Find(h => h.CampaignID == campaignID);
            if (source == null || history == null || source.Type != CampaignType.Elite)
            {
                replies.Add(Fail(GameExceptionType.CampaignHistoryIsNotExist, ticket));
                return;
            }
            if (history.DailyResetTimes >= Calculation.Instance().GetEliteCampaignResetTimes(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.CampaignDailyResetTimesIsMax, ticket));
                return;
            }
            int cost = Calculation.Instance().GetEliteCampaignResetCost(history.DailyResetTimes);
            if (gamer.ValueList.Get(GameValueType.RMB) < cost)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }
            replies.Add(PayRMB(gamer, cost, ticket));
            history.DailyResetTimes++;
            history.DailyTimes = 0;

            Message msg = new Message(GameLogType.CampaignRenewHistory, ticket);
            msg.AddObj(history);
            replies.Add(msg);
        }

        /// <summary>
        /// The star reward of the stage's chapter once every stage of it has three stars
        /// (CampaignHelper.GetCampaignChapterReward), granted once: RewardAdd, as GamerDispatcher.AddReward reads it.
        /// </summary>
        static void GrantChapterReward(Gamer gamer, CampaignSource source, int ticket, List<Message> replies)
        {
            RewardSource chapterReward = gamer.PvEData.CampaignHistoryList.GetCampaignChapterReward(source);
            if (chapterReward == null || gamer.ActivityData.RewardHistoryList.Has(h => h.RewardID == chapterReward.RewardID))
            {
                return;
            }
            Reward reward = chapterReward.ToReward(chapterReward.IsDirectReward);
            gamer.ActivityData.RewardList.Add(reward);
            gamer.ActivityData.RewardHistoryList.Add(new RewardHistory { RewardID = chapterReward.RewardID, DailyNumber = 1, TotalNumber = 1 });
            Message msg = new Message(GameLogType.RewardAdd, ticket);
            msg.AddObj(reward);
            replies.Add(msg);
        }
    }
}
