// Stand-in for the game's server: the legend answers. A legend (LegendSource) opens to a gamer at its level whose
// wiki holds its hero (or a hero it evolves into); its stages (LegendCampaignSource) are won once each, in the order
// of their required stages. Entering a stage (EnterLegend) hands out the BattleInfo of the fight that the game runs in
// its ARENA scene, kept as the gamer's CurrentBattleInfo; InformResult of that battle records a win in the gamer's
// LegendHistory and pays the battle's drops. A won stage's chest (OpenLegendCampaignBox) and the whole legend's chest
// (OpenLegendBox) pay once; ResetLegend clears the legend's stages within Calculation.GetLegendResetTime a day.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        static bool AnswerLegend(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.EnterLegend:
                    EnterLegend(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.InformResult:
                    if (gamer.CurrentBattleInfo == null || gamer.CurrentBattleInfo.Type != BattleType.Legend)
                    {
                        return false;
                    }
                    FinishLegend(gamer, request.ObjectTable.Get(1).Deserialize<BattleResult>(), ticket, replies);
                    return true;
                case MessageCode.OpenLegendCampaignBox:
                    OpenLegendCampaignBox(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.OpenLegendBox:
                    OpenLegendBox(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.ResetLegend:
                    ResetLegend(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A legend's hero, or a hero it evolves into, is in the gamer's wiki (as LegendHelper.GetLegendEntrance reads
        /// the client's wiki).
        /// </summary>
        static bool HasLegendHero(Gamer gamer, LegendSource legend)
        {
            HeroSource hero = SourceCache<HeroSource>.GetSource(legend.RequireHeroID);
            while (hero != null)
            {
                int heroID = hero.HeroID;
                if (gamer.PvEData.WikiList.Has(w => w.HeroID == heroID))
                {
                    return true;
                }
                hero = hero.EvolveID > 0 ? SourceCache<HeroSource>.GetSource(hero.EvolveID) : null;
            }
            return false;
        }

        static LegendHistory FindLegendHistory(Gamer gamer, int legendID)
        {
            return gamer.PvEData.LegendHistoryList.Find(h => h.LegendID == legendID);
        }

        /// <summary>
        /// The gamer's value of a cost's type: energy is kept apart from the other values.
        /// </summary>
        static int LegendValue(Gamer gamer, GameValueType type)
        {
            return type == GameValueType.Energy ? gamer.PvEData.Energy : gamer.ValueList.Get(type);
        }

        /// <summary>
        /// EnterLegend(legendCampaignID, group): a stage of a legend open to the gamer (its level, its hero), not won
        /// yet, its required stages won, the group's heroes meeting the stage's rules (CampaignHelper.Filter), with the
        /// stage's cost. The cost is taken and the BattleInfo (the group's heroes against the stage's battle, with the
        /// drops of its drop list) kept until the result comes. Replies GamerChangeEnergy (an energy cost) or
        /// DepositPay, then LegendCampaignEnter (Obj[0] the BattleInfo).
        /// </summary>
        static void EnterLegend(Gamer gamer, int legendCampaignID, int group, int ticket, List<Message> replies)
        {
            LegendCampaignSource source = SourceCache<LegendCampaignSource>.GetSource(legendCampaignID);
            LegendSource legend = source != null ? SourceCache<LegendSource>.GetSource(source.LegendID) : null;
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == group);
            LegendHistory history = legend != null ? FindLegendHistory(gamer, legend.LegendID) : null;
            List<LegendCampaignHistory> won = history != null ? history.CampaignHistoryList : new List<LegendCampaignHistory>();
            List<Hero> heroes = formation == null ? new List<Hero>()
                : formation.HeroList.Select(f => gamer.PvEData.HeroList.Find(h => h.UniqueID == f.HeroUniqueID)).Where(h => h != null).ToList();
            List<CampaignRule> matched;
            GameExceptionType refusal = GameExceptionType.NONE;
            if (legend == null || gamer.Level < legend.RequireLevel)
                refusal = GameExceptionType.LegendRuleInvalid;
            else if (!HasLegendHero(gamer, legend))
                refusal = GameExceptionType.LegendHeroNotExist;
            else if (won.Has(c => c.LegendCampaignID == legendCampaignID))
                refusal = GameExceptionType.LegendCampaignHasAlreadyFinished;
            else if (!source.RequireCampaignList.TrueForAll(id => won.Has(c => c.LegendCampaignID == id)) || heroes.Count == 0)
                refusal = GameExceptionType.LegendRuleInvalid;
            else
            {
                source.RuleList.Filter(heroes, out matched);
                if (matched.Count != source.RuleList.Count)
                    refusal = GameExceptionType.LegendRuleInvalid;
                else if (LegendValue(gamer, source.Cost.Type) < source.Cost.Value)
                    refusal = source.Cost.Type == GameValueType.Energy ? GameExceptionType.GamerEnergyNotEnough : GameExceptionType.GamerRMBNotEnough;
            }
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            if (source.Cost.Type == GameValueType.Energy)
            {
                replies.Add(ChangeEnergy(gamer, -source.Cost.Value, ticket));
            }
            else if (source.Cost.Value > 0)
            {
                replies.Add(Pay(gamer, source.Cost.Type, source.Cost.Value, new List<Item>(), ticket));
            }

            BattleInfo info = new BattleInfo { UniqueID = Guid.NewGuid(), BattleID = source.BattleID, Type = BattleType.Legend };
            info.Var.LegendCampaignID = legendCampaignID;
            info.DropList = RollDrops(source.ItemDropList);
            info.GroupList.Add(HeroGroup(gamer, formation, ATTACKER_GROUP));
            info.Var.Energy = gamer.PvEData.Energy;
            gamer.CurrentBattleInfo = info;

            Message msg = new Message(GameLogType.LegendCampaignEnter, ticket);
            msg.AddObj(info);
            replies.Add(msg);
        }

        /// <summary>
        /// InformResult(BattleResult) of a legend battle: a win records the stage in the legend's history and pays the
        /// battle's drops (DepositGain); a loss makes the legend's history only. Replies LegendCampaignFinish (Int[0]
        /// the stage, Bool[0] won), then BattleResult (Obj[0] the heroes the wiki met for the first time).
        /// </summary>
        static void FinishLegend(Gamer gamer, BattleResult result, int ticket, List<Message> replies)
        {
            BattleInfo info = TakeBattle(gamer, result, ticket, replies);
            if (info == null)
            {
                return;
            }
            int legendCampaignID = info.Var.LegendCampaignID;
            LegendCampaignSource source = SourceCache<LegendCampaignSource>.GetSource(legendCampaignID);
            LegendHistory history = FindLegendHistory(gamer, source.LegendID);
            if (history == null)
            {
                history = new LegendHistory { LegendID = source.LegendID };
                gamer.PvEData.LegendHistoryList.Add(history);
            }
            if (result.HasWin)
            {
                history.CampaignHistoryList.Add(new LegendCampaignHistory { LegendCampaignID = legendCampaignID });
                List<Item> gained = new List<Item>();
                info.DropList.ForEach(drop => gamer.ItemData.ItemList.AddItem(new Item { ItemID = drop.ItemID, Number = drop.Number }, gained));
                replies.Add(Deposit(GameLogType.DepositGain, 0, 0, gained.Distinct().ToList(), ticket));
            }

            Message finish = new Message(GameLogType.LegendCampaignFinish, ticket);
            finish.AddInt(legendCampaignID);
            finish.AddBool(result.HasWin);
            replies.Add(finish);

            List<int> newWikiList = result.HeroWikiList.Distinct()
                .Where(id => SourceCache<HeroSource>.GetSource(id) != null && !gamer.PvEData.WikiList.Has(w => w.HeroID == id))
                .ToList();
            gamer.PvEData.WikiList.RenewWiki(newWikiList, WikiStatus.Grey);
            Message wiki = new Message(GameLogType.BattleResult, ticket);
            wiki.AddObj(newWikiList);
            replies.Add(wiki);
        }

        /// <summary>
        /// Pays a chest: its values and one drop of its drop group (GachaRoll) into the bag. Gives the items and adds
        /// DepositGain with the money, the gems, one other value and the slots as they now stand.
        /// </summary>
        static List<Item> PayChest(Gamer gamer, List<GameValue> valueList, int itemDropGroupID, int ticket, List<Message> replies)
        {
            int rmb = 0, money = 0;
            foreach (GameValue value in valueList)
            {
                gamer.ValueList.Change(value.Type, value.Value);
                if (value.Type == GameValueType.RMB) rmb += value.Value;
                if (value.Type == GameValueType.Money) money += value.Value;
            }
            List<Item> items = new List<Item>();
            List<Item> gained = new List<Item>();
            Item drop = GachaRoll(SourceCache<ItemDropGroupSource>.GetSource(itemDropGroupID));
            if (drop != null)
            {
                items.Add(drop);
                gamer.ItemData.ItemList.AddItem(new Item { ItemID = drop.ItemID, Number = drop.Number }, gained);
            }
            replies.Add(Deposit(GameLogType.DepositGain, rmb, money, gained.Distinct().ToList(), ticket));
            return items;
        }

        /// <summary>
        /// OpenLegendCampaignBox(legendCampaignID): the chest of a stage the gamer won, once: the stage's values and a
        /// drop of its drop group. Replies DepositGain, then LegendCampaignChestOpen (Int[0] the stage, Obj[0] the items).
        /// </summary>
        static void OpenLegendCampaignBox(Gamer gamer, int legendCampaignID, int ticket, List<Message> replies)
        {
            LegendCampaignSource source = SourceCache<LegendCampaignSource>.GetSource(legendCampaignID);
            LegendHistory history = source != null ? FindLegendHistory(gamer, source.LegendID) : null;
            LegendCampaignHistory campaign = history != null ? history.CampaignHistoryList.Find(c => c.LegendCampaignID == legendCampaignID) : null;
            if (campaign == null)
            {
                replies.Add(Fail(GameExceptionType.LegendCampaignNotFinished, ticket));
                return;
            }
            if (campaign.HasRewarded)
            {
                replies.Add(Fail(GameExceptionType.LegendCampaignHasRewarded, ticket));
                return;
            }
            campaign.HasRewarded = true;
            List<Item> items = PayChest(gamer, source.RewardList, source.ItemDropGroupID, ticket, replies);

            Message msg = new Message(GameLogType.LegendCampaignChestOpen, ticket);
            msg.AddInt(legendCampaignID);
            msg.AddObj(items);
            replies.Add(msg);
        }

        /// <summary>
        /// OpenLegendBox(legendID): the chest of a legend whose every stage the gamer won, once: the legend's values and a
        /// drop of its drop group; it counts as one of the day's resets (as LegendDispatcher.OpenLegendChest counts it).
        /// Replies DepositGain, then LegendChestOpen (Int[0] the legend, Obj[0] the items).
        /// </summary>
        static void OpenLegendBox(Gamer gamer, int legendID, int ticket, List<Message> replies)
        {
            LegendSource legend = SourceCache<LegendSource>.GetSource(legendID);
            LegendHistory history = FindLegendHistory(gamer, legendID);
            if (legend == null || history == null || history.CampaignHistoryList.Count < legend.MaxCampaignNumber)
            {
                replies.Add(Fail(GameExceptionType.LegendHasNotFinished, ticket));
                return;
            }
            if (history.HasRewarded)
            {
                replies.Add(Fail(GameExceptionType.LegendHasRewarded, ticket));
                return;
            }
            history.HasRewarded = true;
            history.DailyResetTimes++;
            List<Item> items = PayChest(gamer, legend.RewardList, legend.ItemDropGroupID, ticket, replies);

            Message msg = new Message(GameLogType.LegendChestOpen, ticket);
            msg.AddInt(legendID);
            msg.AddObj(items);
            replies.Add(msg);
        }

        /// <summary>
        /// ResetLegend(legendID): the legend's stages are to be won again, within the VIP level's resets a day
        /// (Calculation.GetLegendResetTime). Replies LegendReset (Obj[0] the LegendHistory).
        /// </summary>
        static void ResetLegend(Gamer gamer, int legendID, int ticket, List<Message> replies)
        {
            LegendSource legend = SourceCache<LegendSource>.GetSource(legendID);
            if (legend == null)
            {
                replies.Add(Fail(GameExceptionType.LegendRuleInvalid, ticket));
                return;
            }
            LegendHistory history = FindLegendHistory(gamer, legendID);
            if (history == null)
            {
                history = new LegendHistory { LegendID = legendID };
                gamer.PvEData.LegendHistoryList.Add(history);
            }
            if (history.DailyResetTimes >= Calculation.Instance().GetLegendResetTime(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.LegendResetTimeIsMax, ticket));
                return;
            }
            history.DailyResetTimes++;
            history.CampaignHistoryList.Clear();
            history.HasRewarded = false;

            Message msg = new Message(GameLogType.LegendReset, ticket);
            msg.AddObj(history);
            replies.Add(msg);
        }
    }
}
