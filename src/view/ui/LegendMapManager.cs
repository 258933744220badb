/*
 * Shows one legend map. open takes a List<object> holding the legend id and, optionally, a
 * background object, then hides the main menu bars, loads the legendMap bundle and instantiates
 * the matching prefab under the anchor. After setup, the first unrewarded campaign in the player's
 * history for that legend has its chest animation played and a chest request sent. The reply
 * arrives in OnChestOpen, which shows the reward pop-up and rebuilds the map. hide and reopen
 * toggle the bars, background and pop window, and close shows the saved background object again.
 */
using System;
using model;
using COTK;
using COTK.Controllers;
using System.Collections.Generic;
using System.Linq;
using view.ui;
using UnityEngine;
using OBRONEX.BundleManager;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace view.ui
{
	public class LegendMapManager : NUIManager
	{
		private GameObject map;
		private GameObject popWindow;
		private GameObject windowBG;
		/// <summary>
		/// Set from args[0] in open; it names the prefab and selects this legend's history entry.
		/// </summary>
		private int legendID;
        /// <summary>
        /// Set by CheckClaimReward before the chest request and read by OnChestOpen to look up the
        /// campaign's reward list.
        /// </summary>
        private int legendCampaignIDToClaim;
		private BackgroudMapping background;


		public LegendMapManager ()
		{
		}
		
		/// <summary>
		/// Passed to the map holder as its pop-window callback; the window is kept so hide and
		/// reopen can forward to its PopBattleConditionManager.
		/// </summary>
		public void SetPopWindow(GameObject window)
		{
			popWindow = window;
			if (popWindow != null){
				popWindow.SetActive(true);
			}
		}

		/// <summary>
		/// Undoes hide: hides the bars again, shows the background, hides windowBG and reopens the
		/// pop window.
		/// </summary>
		public override void reopen(object arg){
			base.reopen (arg);
			
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setOtherBarVisiable (false);
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setHeadBarVisiable (false);

			if (background != null) {
				background.Show();
			}
			
			if (windowBG != null) {
				windowBG.SetActive(false);
			}
			if (popWindow != null) {
				popWindow.GetComponent<PopBattleConditionManager>().reopen(null);
			}
		}

        /// <summary>
        /// Builds the four slots the reward box receives: game values, items wrapped as ItemReward,
        /// and two nulls. The reward list is added before it is filled, and because it is the same
        /// list object the filled list is what the pop-up receives.
        /// </summary>
        private void ShowReward(List<GameValue> gameValues, List<Item> rewardItems)
        {
            List<object> args= new List<object>();
            args.Add(gameValues);
            List<ItemReward> rewardLst = new List<ItemReward> ();
            args.Add(rewardLst);
            rewardItems.ForEach(u => rewardLst.Add(new ItemReward(u)));
            args.Add(null);
            args.Add(null);
            MainUIManager.getInstence().createPopWindows(MenuConstants.POP_REWARDBOX, args);
        }

        /// <summary>
        /// Bound only by CheckClaimReward. StopConnecting runs for every delivered event, but
        /// unbinding, the reward pop-up and the map rebuild happen only when the event carries
        /// arguments.
        /// </summary>
        [COTK.Observer(COTK.NotifyType.LegendOpenCampaignChest)]
        public void OnChestOpen(GameEvent evt)
        {
            WaitingManager.getInstance().StopConnecting();
            if (evt.getArgs().Length > 0)
            {
                // If the campaign source is missing, the pop-up still shows, with an empty
                // game-value list.
                var camp = SourceCache<LegendCampaignSource>.GetSource(legendCampaignIDToClaim);
                var gvLst = new List<GameValue>();
                if (camp != null)
                {
                    gvLst = camp.RewardList;
                }
                // The first argument must be a List<Item>; any other type throws
                // InvalidCastException here.
                var itemLst = (List<Item>)evt.getArgs()[0];
                ShowReward(gvLst, itemLst);
                ClientNotifier.Instance().Unbind(this);
                if (map != null)
                {
                    var holder = map.GetComponent<LegendMapHolder>();
                    if (holder != null)
                    {
                        holder.InitMap();
                    }
                }
            }
        }
		
		/// <summary>
		/// arg must be a non-null List&lt;object&gt;, because a null value throws at args.Count
		/// before anything loads. Elements that are absent leave legendID and windowBG at their
		/// earlier values.
		/// </summary>
		public override void open(object arg){
			List<object> args = (List<object>)arg;
			if (args.Count >= 1) {
				legendID = (int)args [0];
			}
			
			if (args.Count >= 2) {
				windowBG = (GameObject)args [1];
			}
			
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setOtherBarVisiable (false);
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setHeadBarVisiable (false);
			WaitingManager.getInstance().UIWaiting(false);
			AssetBundleLoader.getInstance ().loadAssetBundle ("legendMap", delegate(AssetBundle bundle) {
				WaitingManager.getInstance().StopUIWaiting();
				// The prefab name is "legend" followed by the id, so legendID 5 loads legend5.
				map = UnityEngine.Object.Instantiate (bundle.Load ("legend" + legendID)) as GameObject;
				BackgroudMapping pg = map.GetComponent<BackgroudMapping>();
				background = pg;
				if (pg != null)
				{
					// windowBG is hidden only once the map background reports that it has loaded.
					pg.onBgLoaded = () => {
						if (windowBG != null)
						{
							windowBG.SetActive(false);
						}
					};
				}
				var mapScript = map.GetComponent<LegendMapHolder>();
				mapScript.LegendID = legendID;
				mapScript.registBack(Back);
				mapScript.SetOnPopWindow(SetPopWindow);
				// Remaining tries equal the maximum for the player's VIP level minus the history
				// entry's DailyResetTimes, so 3 and 1 give 2; with no history entry the full
				// maximum is shown.
				var maxChallengeTime = Calculation.Instance().GetLegendResetTime(LocalCache.Gamer.VIPLevel);
				var h = LocalCache.Gamer.LegendHistoryList.Find(u => u.LegendID == legendID);
				var remianChallengeTime = maxChallengeTime;
				if (h != null)
				{
					remianChallengeTime = maxChallengeTime - h.DailyResetTimes;
				}
				// Without an anchor, the map keeps the transform it was instantiated with.
				if (anchor != null) {
					map.transform.parent = anchor;
					map.transform.localScale = Vector3.one;
					map.transform.localPosition = Vector3.zero;
				}
				mapScript.InitMap();
				mapScript.SetRestChallengeTime(remianChallengeTime);
                // Runs last, after InitMap, because it looks up entrances on the built map holder.
                CheckClaimReward();
			}, false);
		}

        private void CheckClaimReward()
        {
            if (LocalCache.Gamer.LegendHistoryList != null && LocalCache.Gamer.LegendHistoryList.Count > 0)
            {
                var hist = LocalCache.Gamer.LegendHistoryList.Find(u => u.LegendID == legendID);
                if (hist != null)
                {
                    // Only the first campaign without HasRewarded is claimed on each call to open.
                    var campaignHistory = hist.CampaignHistoryList.FirstOrDefault(u => !u.HasRewarded);
                    if (campaignHistory != null)
                    {
                        legendCampaignIDToClaim = campaignHistory.LegendCampaignID;
                        if (map != null)
                        {
                            var mapScript = map.GetComponent<LegendMapHolder>();
                            if (mapScript != null)
                            {
                                var entr = mapScript.GetEntrance(campaignHistory.LegendCampaignID);
                                if (entr != null)
                                {
                                    // The connecting indicator and the notifier binding start
                                    // before the animation, and the chest request is sent only
                                    // from the animation's callback.
                                    WaitingManager.getInstance().StartConnecting();
                                    ClientNotifier.Instance().Bind(this);
                                    entr.PlayBoxOpenAnime(() => DataSender.OpenLegendCampaignChest(campaignHistory.LegendCampaignID));
                                }
                            }
                        }
                    }
                }
            }
        }
		
		/// <summary>
		/// Restores the bars and hides the background and pop window, leaving the map itself in
		/// place.
		/// </summary>
		public override void hide(object arg){
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setOtherBarVisiable (true);
			CYMEZO.UIData.UIDataManager.getInstance ().getMainMenu ().setHeadBarVisiable (true);
			if (background != null) {
				background.Hide();
			}
			if (popWindow != null) {
				popWindow.GetComponent<PopBattleConditionManager>().hide(null);
			}
		}
		
		public void Back() 
		{
			close (null);
		}
		
		/// <summary>
		/// The base close runs first, and then windowBG, which was hidden while the map was shown,
		/// is made visible again.
		/// </summary>
		public override void close(object arg){
			base.close (arg);
			if (windowBG != null) {
				windowBG.SetActive(true);
			}
		}
		
		/// <summary>
		/// Destroys only the map, immediately and without calling the base method.
		/// </summary>
		public override void destory(object arg){
			UnityEngine.Object.DestroyImmediate (map);
		}
	}
}
