/*
 * Handlers keep the gamer's legend progress in step with server messages about legend campaigns
 * and chests. LegendHistoryList holds one history per legend, and each history holds a
 * CampaignHistoryList. A campaign id is mapped to its owning legend through the
 * LegendCampaignSource definition from SourceCache. Missing history records are created on demand
 * with a find-then-add step, so repeated messages reuse one record per id. Entering a campaign
 * also converts the battle info into LocalCache.battleData.
 */
using System.Collections.Generic;
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 传奇相关数据更新
    /// </summary>
    public static class LegendDispatcher
    {
        /// <summary>
        /// Sends two notifications in order: LegendCampaignEnter with the campaign id, then
        /// BattleLoaded once battleData has been set from the converted battle info.
        /// </summary>
        public static void EnterLegendCampaign(Message msg)
        {
            var battleInfo = msg.Obj.Get(0).Deserialize<BattleInfo>();

            var myGamer = LocalCache.Gamer;

            var evt = new GameEvent();
            evt.addArgs(battleInfo.Var.LegendCampaignID);
            ClientNotifier.Instance().NotifyAll(NotifyType.LegendCampaignEnter, evt);


            LocalCache.battleData = COTK.Helpers.BattleInfoHelper.TransformTo(battleInfo);
            ClientNotifier.Instance().NotifyAll(NotifyType.BattleLoaded, null);
        }

        /// <summary>
        /// A history record for the legend is made whether the campaign is won or lost. Only a win
        /// adds a campaign record; a loss leaves the campaign list unchanged.
        /// </summary>
        public static void FinishLegendCampaign(Message msg)
        {
            var campaignID = msg.Int.Get(0);
            var isWin = msg.Bool.Get(0);

            var myGamer = LocalCache.Gamer;
            var legendSource = SourceCache<LegendCampaignSource>.GetSource(campaignID);
            var legendHistory = myGamer.LegendHistoryList.Find(l => l.LegendID == legendSource.LegendID);
            if (legendHistory == null)
            {
                legendHistory = new LegendHistory() { LegendID = legendSource.LegendID };
                myGamer.LegendHistoryList.Add(legendHistory);
            }
            if (isWin)
            {
                // Repeated wins of the same campaign reuse the existing record instead of adding a
                // second one.
                var legendCapaignHistory = legendHistory.CampaignHistoryList.Find(l => l.LegendCampaignID == campaignID);
                if (legendCapaignHistory == null)
                {
                    legendCapaignHistory = new LegendCampaignHistory() { LegendCampaignID = campaignID };
                    legendHistory.CampaignHistoryList.Add(legendCapaignHistory);
                }
            }

            var evt = new GameEvent();
            evt.addArgs(isWin);
            ClientNotifier.Instance().NotifyAll(NotifyType.LegendCampaignFinish, evt);
        }

        /// <summary>
        /// Marks the campaign's chest as rewarded, creating its campaign record if needed. If the
        /// legend has no history record, nothing is stored and only the notification is sent.
        /// </summary>
        public static void OpenLegendCampaignChest(Message msg)
        {
            var campaignID = msg.Int.Get(0);
            var rewardItems = msg.Obj.Get(0).Deserialize<List<Item>>();
            var myGamer = LocalCache.Gamer;
            var legendSource = SourceCache<LegendCampaignSource>.GetSource(campaignID);
            var legendHistory = myGamer.LegendHistoryList.Find(l => l.LegendID == legendSource.LegendID);
            if (legendHistory != null)
            {
                var legendCapaignHistory = legendHistory.CampaignHistoryList.Find(l => l.LegendCampaignID == campaignID);
                if (legendCapaignHistory == null)
                {
                    legendCapaignHistory = new LegendCampaignHistory() { LegendCampaignID = campaignID };
                    legendHistory.CampaignHistoryList.Add(legendCapaignHistory);
                }
                legendCapaignHistory.HasRewarded = true;
            }

            var evt = new GameEvent();
            evt.addArgs(rewardItems);
            ClientNotifier.Instance().NotifyAll(NotifyType.LegendOpenCampaignChest, evt);
        }

        public static void OpenLegendChest(Message msg)
        {
            var legendID = msg.Int.Get(0);
            var rewardItems = msg.Obj.Get(0).Deserialize<List<Item>>();
            var myGamer = LocalCache.Gamer;
            var legendHistory = myGamer.LegendHistoryList.Find(l => l.LegendID == legendID);
            if (legendHistory != null)
            {
                // Opening a legend chest sets HasRewarded and raises DailyResetTimes by one, so 0
                // becomes 1.
                legendHistory.HasRewarded = true;
                legendHistory.DailyResetTimes++;
            }

            var evt = new GameEvent();
            evt.addArgs(rewardItems);
            ClientNotifier.Instance().NotifyAll(NotifyType.LegendOpenChest, evt);
        }

        /// <summary>
        /// Replaces the stored history for that legend with the server's copy. RemoveAll clears
        /// every record with the same LegendID first, so exactly one record for that legend
        /// remains.
        /// </summary>
        public static void ResetLegend(Message msg)
        {
            var legendHistory = msg.Obj.Get(0).Deserialize<LegendHistory>();
            var myGamer = LocalCache.Gamer;
            myGamer.LegendHistoryList.RemoveAll(lh => lh.LegendID == legendHistory.LegendID);
            myGamer.LegendHistoryList.Add(legendHistory);

            ClientNotifier.Instance().NotifyAll(NotifyType.LegendReset, null);
        }
    }
}
