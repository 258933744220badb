/*
 * Shows the stage list of one campaign chapter as a popup and handles everything started from it:
 * entering a battle, rushing (auto-clearing) a stage, viewing drops, resetting elite stages and
 * claiming the chapter star reward. open stores its arguments and asks the UI manager for the
 * prefab, and onInstantiated then wires the menu buttons and builds the rows. Click handlers save
 * the chosen row in battleCampaign (and rushTimes for rushes), and later popup callbacks read
 * those fields, so each follow-up relies on its click having run first. Server replies come back
 * as notifier events to the Observer methods, which are bound in open and unbound in destory or
 * when a battle loads.
 */
using System;
using CYMEZO.Game;
using UnityEngine;
using COTK;
using model;
using model.level;
using model.hero;
using CYMEZO.UIData;
using DrasaNia.Framework;
using System.Collections.Generic;
using CYMEZO.Scene;
using CYMEZO.Controllers;
using COTK.Controllers;
using COTK.Controllers.Helpers;
using COTK.Utils;
using COTK.IntroImpl;
public class PopBattleChapterListManager : PopManager {
	protected const string UI_PREFAB = "popBattleChapterList";
	protected GameObject window;
	protected PopBattleChapterList menu;
	protected GameObject windowFullBG;
	protected PopBattleRushPanel rushPanel;
	protected PopBattleRushResultPanel rushResultPanel;
	protected PopBattleDropPanel dropPanel;
	/// <summary>
	/// Stage histories passed in by open and sorted in initData; every index the menu sends back is
	/// a position in this list, so rows and list order must stay aligned.
	/// </summary>
	List<CampaignHistory> campaignList;
	/// <summary>
	/// Entry picked by the latest enter, rush, drop or reset click; the popup callbacks that follow
	/// read it instead of taking an index.
	/// </summary>
	private CampaignHistory battleCampaign;
	/// <summary>
	/// Rush count worked out in onRushPanelRushClick and used again by BuyRushTimes once the gem
	/// purchase is confirmed.
	/// </summary>
	private int rushTimes;
	/// <summary>
	/// Stage prefix to highlight; the matching row gets a hint ring and is scrolled into view once,
	/// then this is cleared.
	/// </summary>
	string HintIndex = string.Empty;

	public override void open(object arg){

		// Binding before the UI opens lets the Observer methods receive server events from the
		// start.
		ClientNotifier.Instance().Bind<PopBattleChapterListManager>(this);
		
		if (arg != null) {
			// arg must be a list with at least three slots (chapter histories, full-screen
			// background, hint prefix); a null slot keeps the field's current value, and a shorter
			// list makes the indexer throw.
			List<object> objs = (List<object>)arg;
			if(objs[0]!=null)
				campaignList = (List<CampaignHistory>)objs[0];

			if(objs[1]!=null)
				windowFullBG = (GameObject)objs[1];

			if(objs [2]!=null)
				HintIndex = (string)objs [2];
		}

		ui.OnInstantiateOver callback = onInstantiated;
		ui.OnOpenComplete callback_Comp = onOpenCompleted;
		// menu is only set in onInstantiated, after the prefab exists; until then Update and
		// initData skip their work because menu is null.
		ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB},callback_Comp, new ui.OnInstantiateOver[] { callback}, anchor, false);

	}
	
	public override void destory(object arg){
		// Unbinding first stops event handlers from running on a manager that is being destroyed.
		ClientNotifier.Instance().Unbind<PopBattleChapterListManager>(this);

		if(dropPanel!=null)
			dropPanel.close(null);

		if(rushResultPanel!=null)
			rushResultPanel.close(null);
		
		if(rushPanel!=null)
			rushPanel.close(null);

		if (menu != null)
			menu.close ();

		Destroy (this.gameObject);
	}

	public override void hide(object arg = null){
		if(rushResultPanel!=null)
			rushResultPanel.close(null);
		
		if(rushPanel!=null)
			rushPanel.close(null);

        if (window != null)
        {
            // The window is moved 3000 units off screen rather than deactivated, and reopen puts
            // it back at the origin, so its state is kept between hide and reopen.
            window.transform.localPosition = new Vector3(0f, 3000, 0f);
        }
	}

	public override void reopen(object arg = null){
		if (window != null) {
			window.transform.localPosition = Vector3.zero;
		}
	}
	
	void onOpenCompleted(GameObject go){
		
	}

	/// <summary>
	/// Time of the last refresh, used to throttle Update.
	/// </summary>
	float lastTime = 0;
	void Update(){
		// Runs at most about once a second: with lastTime 0, a frame at 1.2 s runs and sets
		// lastTime to 1.2, and the next run waits until after 2.2 s.
		if(Time.time-lastTime>1f)
		{
			lastTime = Time.time;
			if(menu!=null&&campaignList!=null)
			{
				for(int i=0;i<campaignList.Count;i++)
				{
					string endTime = string.Empty;
					endTime =  ActivityCampaignHelper.getActiveCampaignTimeDelta(campaignList[i].CampaignID);

					bool cando = true;
					// Rushing needs a stage that is not time-limited, three stars and VIP level 1
					// or more.
					if(campaignList[i].Data.Type == CampaignType.TimeLimit || campaignList[i].StarLevel<3 || LocalCache.Gamer.VIPLevel < 1)
						cando = false;
					
					
					Item couponItem = ItemHelper.getRushCoupon(LocalCache.Gamer);
					int rushCouponNumber =0;
					// Holding rush coupons lifts only the VIP requirement; the stage must still be
					// non-time-limited with three stars, and the coupon count is shown on the row.
					if(couponItem != null && couponItem.Number>0 && campaignList[i].Data.Type != CampaignType.TimeLimit && campaignList[i].StarLevel>=3)
					{
						cando = true;
						rushCouponNumber = couponItem.Number;
					}
					
					menu.updateChapterItemTime(i, endTime, cando, rushCouponNumber);
				}
			}
			refreshData();
		}
	}

	void initData(){
		if(menu!=null&&campaignList!=null)
		{
			// Sorting by CampaignID happens before any row is built, so row i matches
			// campaignList[i] in every later lookup.
			campaignList.Sort(new SortComparator<CampaignHistory,int>(h=>h.CampaignID,true));
			int count = campaignList.Count;
            menu.updateChapterList(count);
            refreshList(); // 刷新章节信息

			refreshData();
        }
	}


    private void refreshData()
    {
        for (int i = 0; i < campaignList.Count; i++)
        {
			// Only time-limited stages get an enabled state: a stage needing level 30 is enabled
			// at level 30 and disabled at 29.
			if(campaignList[i].Data.IsTimeLimit)
			{
				bool b = false;
				if (campaignList[i].Data.RequireLevel <= LocalCache.Gamer.Level)
					b = true;
				menu.updateChapterItemEnable(i, b, campaignList[i].Data.RequireLevel, campaignList[i].Data.Description);
			}
        }
    }

	void refreshList()
	{
        if (menu != null && campaignList != null)
        {
            int totalStar = 0;
            CampaignHistory tip = null;
            for (int i = 0; i < campaignList.Count; i++)
            {
                // Row state is 1 after a win and 0 otherwise, but any play at all (TotalTimes
                // above 0) sets it to -1, overriding both.
                int winstate = campaignList[i].WinTimes > 0 ? 1 : 0;
                if(campaignList[i].TotalTimes>0)
                    winstate = -1;

                float percent = 0;
                // Drop progress is recorded drops over possible hero and item drops, capped at 1:
                // 3 recorded out of 4 gives 0.75.
                int total = campaignList[i].Data.HeroDropList.Count + campaignList[i].Data.ItemDropList.Count;

                if (total>0)
                {
					percent = (float)campaignList[i].DropHistoryList.Count /(float)total;
					percent = percent>1?1:percent;
                }
                // A history holding just the single value -1 counts as complete, whatever the drop
                // totals.
                if(campaignList[i].DropHistoryList.Count == 1 && campaignList[i].DropHistoryList[0] == -1)
                {
                    percent = 1.0f;
                }

                // Truncated, not rounded: 0.666 becomes 66.
                int dropPercent = (int)(percent * 100);

                GameObject tipRing = null;
                if (HintIndex.Equals(campaignList[i].Data.Prefix))
                {
					// pos clamps i to 0 or 1, so the scroll offset is (i - pos) * 240: rows 0 and
					// 1 do not move, row 4 moves by 720.
					int pos = Mathf.Max(0,Mathf.Min(i,1));
                    tipRing = Instantiate(Resources.Load("prefabs/HintRing")) as GameObject;
					menu.root.GetComponent<UIScrollView>().MoveRelative(new Vector3(0,(i-pos)*240,0));
                    // Cleared so the ring is created only on the first refresh after open.
                    HintIndex = string.Empty;
                }

                bool cando = true;
				Debug.Log("Level:"+i+" star: "+campaignList[i].StarLevel);
                if(campaignList[i].Data.Type == CampaignType.TimeLimit || campaignList[i].StarLevel<3 || LocalCache.Gamer.VIPLevel < 1)
                    cando = false;
                

                Item couponItem = ItemHelper.getRushCoupon(LocalCache.Gamer);
                int rushCouponNumber =0;
                if(couponItem != null && couponItem.Number>0 && campaignList[i].Data.Type != CampaignType.TimeLimit && campaignList[i].StarLevel>=3)
                {
                    cando = true;
                    rushCouponNumber = couponItem.Number;
                }

                string background = "enemy_bg";
                if (campaignList [i].Data.Type == CampaignType.TimeLimit) {
					string[] strs = campaignList[i].Data.Prefix.Split('-');
					background = "huodong_bg1";
				}

                HeroContainer bossHero = CampaignHelper.getBattleBoss(campaignList[i].Data.BattleID);

                string txt = campaignList[i].Data.Description;
                // Summed for the chapter total; for Elite chapters this sum is replaced further
                // down.
                totalStar += campaignList[i].StarLevel;

                bool lastItem = false;
				if (i == (campaignList.Count-1)) {
					lastItem = true;
				}

                // A DailyMaxNumber of zero or less means no daily limit, so -1 is passed as the
                // remaining count.
                if(campaignList[i].Data.DailyMaxNumber<=0)
                    menu.updateChapterItem(i, winstate,
						campaignList[i].Data.CostEnergy, dropPercent,-1,
                                            campaignList[i].Data.Name,campaignList[i].StarLevel,
											tipRing,cando,campaignList[i].Data.Prefix,
											background, txt, bossHero, rushCouponNumber, -1, lastItem, string.Empty);
                else
                {
					
					// The reset count is passed only for Elite stages when the player's VIP level
					// allows at least one reset; all other rows get -1.
					int resetTimes = Calculation.Instance().GetEliteCampaignResetTimes(LocalCache.Gamer.VIPLevel);

					if(resetTimes<=0 || campaignList[i].Data.Type != CampaignType.Elite)
					{
						menu.updateChapterItem(i, winstate,
	                                        campaignList[i].Data.CostEnergy, dropPercent,
							                (campaignList[i].Data.DailyMaxNumber-campaignList[i].DailyTimes),
	                                        campaignList[i].Data.Name,campaignList[i].StarLevel,
							                tipRing,cando,campaignList[i].Data.Prefix,
											background,txt,bossHero,rushCouponNumber, -1, lastItem, string.Empty);
					}
					else
					{
						menu.updateChapterItem(i, winstate,
											   campaignList[i].Data.CostEnergy, dropPercent,
                                               campaignList[i].Data.DailyMaxNumber-campaignList[i].DailyTimes,
                                               campaignList[i].Data.Name,campaignList[i].StarLevel,
                                               tipRing, cando,campaignList[i].Data.Prefix,
											   background, txt, bossHero, rushCouponNumber, campaignList[i].DailyResetTimes, lastItem, string.Empty);
					}

                }
            }

            int totalTimes = 0;
			bool isRewardOpened = false;
            bool isRewardEnable = false;

            if (campaignList.Count > 0)
            {
                // The chapter summary comes from the first entry's prefix split on '-'; its parts
                // must parse as integers, and non-Elite chapters need at least two parts.
                string prefix = campaignList[0].Data.Prefix;
                string[] num = prefix.Split('-');

				//侠客岛
				if(campaignList[0].Data.Type == CampaignType.Elite)
				{
					totalStar = 0;
					List<CampaignSource> list = CampaignHelper.GetCampaignSourceByChapterInScene(int.Parse(num[0]),campaignList[0].Data.Type);
					// Each stage is worth three stars, so 8 stages give a maximum of 24; for Elite
					// the earned stars are also recomputed over the whole chapter.
					totalTimes = list.Count*3;
					totalStar = CampaignHelper.GetCampaignStarByCampaignSource(list);
				}
				else
				{
                	List<CampaignSource> list = CampaignHelper.GetCampaignSourceByChapter(int.Parse(num[0]), int.Parse(num[1]),campaignList[0].Data.Type);
                    totalTimes = list.Count * 3;
				}

                RewardSource source = CYMEZO.Game.CampaignHelper.GetCampaignChapterReward(campaignList,campaignList[0].Data);

                if (source != null)
                {
                    Reward reward = LocalCache.Gamer.RewardList.Find(r => r.RewardID == source.RewardID);
                    RewardHistory his = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == source.RewardID);
                    // Three reward states: no pending reward but a history record means already
                    // claimed; a pending reward means claimable; neither means not yet earned.
                    if (reward == null && his != null)
					{
						isRewardOpened = true;
                    }
                    else if(reward != null)
					{
						isRewardEnable = true;
                    }
                }

            }

            // The box is shown opened once claimed, colored and active when claimable, and greyed
            // out otherwise.
            menu.setLabelStar(totalStar, totalTimes);
			menu.setStarBoxOpened(isRewardOpened);
            if (!isRewardOpened)
            {
                if (isRewardEnable)
                {
                    menu.setStarGrey(false);
                    menu.setStarBoxEnable(true, true);
                }
                else
                {
                    menu.setStarGrey(true);
                    menu.setStarBoxEnable(true, false);
                }
            }
            else
            {
                menu.setStarGrey(false);
                menu.setStarBoxEnable(false, true);
            }
        }
    }
	
	/// <summary>
	/// Called by the UI manager once the prefab is instantiated; everything that needs menu starts
	/// here.
	/// </summary>
	private void onInstantiated(GameObject window) {
		this.window = window;

		if (this.window != null) {
			
			this.window.transform.localPosition = Vector3.zero;
			
			this.menu = this.window.GetComponent<PopBattleChapterList> ();
			this.menu.registButtonEnterClick (onEnterBattleClick);
			this.menu.registButtonResetClick (onResetBattleClick);
			// The menu's destroy button is wired to the rush flow.
			this.menu.registButtonDestoryClick (onRushClick);
			this.menu.registButtonDropClick (onDropClick);
			this.menu.registButtonCloseClick (onCloseClick);
			this.menu.registButtonBoxClick (onBoxClick);
			// initData runs only now, after menu is assigned.
			this.initData ();
		}
	}

	/*rush*/
	
	private void onRushPanelCloseClick(object arg){
		rushPanel.close(null);
	}

	private void onRushPanelFormationClick(object arg){
		rushPanel.close(null);
		// Closes the rush panel and opens the formation window over the same background.
		MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl",new object[]{null,windowFullBG,true,1,null});
	}

	private void onRushPanelRushClick(object arg){ //扫荡关卡
		if (arg != null) {
			// arg is the requested rush count as a string.
			int n = int.Parse((string)arg);
			rushTimes = n;

			Item couponItem = ItemHelper.getRushCoupon(LocalCache.Gamer);
			int roasterTime = 0;
			// Remaining daily tries capped by the request: limit 10 with 7 used and a request of 5
			// gives 3; an unlimited stage takes the request as is.
			if(battleCampaign.Data.DailyMaxNumber > 0)
			{
				roasterTime = Mathf.Max(0,Mathf.Min(battleCampaign.Data.DailyMaxNumber - battleCampaign.DailyTimes, n));
			}
			else
			{
				roasterTime = n;
			}
			int couponTime = 0;
			if(couponItem != null && couponItem.Number > 0) 
			{
				// Coupons allow at most 10 rushes; without coupons the cap is 10 and the rushes
				// are paid with gems. rushTimes is the smaller cap, e.g. 2 coupons and 3 tries
				// give 2.
				couponTime = Mathf.Min(couponItem.Number, 10);
			}	
			else
			{
				couponTime = 10;
			}
			rushTimes = Mathf.Max(0,Mathf.Min(couponTime,roasterTime));

			int dailyAutoTimes = LocalCache.Gamer.DailyAutoCampaignTimes;
			int maxTimes = Calculation.Instance().GetDailyMaxAutoCampaignTimes(LocalCache.Gamer.VIPLevel);
			// && binds tighter than ||, so this rejects a zero count, or a count that passes a
			// daily limit on a limited stage.
			if(rushTimes<=0||battleCampaign.DailyTimes+rushTimes>battleCampaign.Data.DailyMaxNumber&&battleCampaign.Data.DailyMaxNumber>0)
			{
				TipsManager.GetInstance().ShowTips(TxtConstants.TXT_NOTENOUGHBATTLETIMES);
				return;
			}

			if(!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0,windowFullBG))
				return;
			
			if(!UIDataManager.getInstance().getMainMenu().checkHaveEnoughEnergy(battleCampaign.Data.CostEnergy * rushTimes))
				return;


			// Without coupons a gem confirmation is shown costing AutoCampaignRMBCost times
			// rushTimes, and BuyRushTimes sends the request only on confirm; with coupons it is
			// sent at once.
			if(couponItem == null || couponItem.Number <=0)
			{
				List<object> args = new List<object>();
				args.Add(new OnEvent(BuyRushTimes));
				args.Add(GlobalVar.AutoCampaignRMBCost*rushTimes + string.Empty);
				args.Add(TxtConstants.TXT_USEGEMBUYRUSH);
				args.Add(2);
				MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl",args);
			}
			else
			{
				WaitingManager.getInstance().StartConnecting();
				DataSender.BattleRush(battleCampaign,rushTimes);
			}
		}
	}

	/// <summary>
	/// Relies on battleCampaign and rushTimes still holding the values stored by the rush click
	/// that opened the purchase popup.
	/// </summary>
	void BuyRushTimes(object arg)
	{
			WaitingManager.getInstance().StartConnecting();
			DataSender.BattleRush(battleCampaign,rushTimes);
	}
	
	[Observer(NotifyType.CampaignAuto)]
	public void rushResult(GameEvent evt){
		WaitingManager.getInstance().StopConnecting();
		List<BattleInfo> battleInfos = (List<BattleInfo>)evt.getArgs()[2];
		int expRewardTotal = 0;
		List<GameValue> allvalue = new List<GameValue>();
		List<ItemReward> allItem = new List<ItemReward>();
		foreach(BattleInfo info in battleInfos)
		{
			CampaignSource battlesource = CampaignHelper.GetCampaignSourceByBattleID(LocalCache.Gamer,info.BattleID);
			expRewardTotal +=Calculation.Instance().GetCampaignRewardExp(battlesource);
			foreach(GameValue value in info.ValueList)
			{
                // Values of the same type are merged: gold 100 and gold 50 from two battles end as
                // one gold entry of 150.
                GameValue v = allvalue.Find(v1 => v1.Type == value.Type);
				if(v!=null)
				{
					v.Value+=value.Value;
				}
				else
				{
					allvalue.Add(value);
				}
			}
			// Items are not merged, so the same item dropped in two battles appears twice.
			foreach(Item item in info.DropList)
			{
				ItemReward ir = new ItemReward();
				ir.ItemID = item.ItemID;
				Debug.Log("itemID:"+item.ItemID);
				ir.Number = item.Number;
				allItem.Add(ir);
			}
		}
		List<object> args = new List<object>();
		args.Add(allvalue);
		args.Add(allItem);
		args.Add(new OnEvent(onRushFinishOver));
		args.Add(expRewardTotal);
		
		rushResultPanel = (PopBattleRushResultPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/battleRushResultControl",
		                                            args);
	}

	void onRushFinishOver(object arg){
		if(rushResultPanel!=null)
			rushResultPanel.close(null);
	}

    /// <summary>
    /// Checks run in order: daily limit, at least one win, three stars; only then does the rush
    /// panel open for this stage.
    /// </summary>
    private void onRushClick(object arg)
    {
        if (arg == null)
            return;

        int index = int.Parse((string)arg);
        battleCampaign = campaignList[index];

        // Only limited stages (DailyMaxNumber above 0) can be blocked here, e.g. 3 of 3 used.
        if (battleCampaign.DailyTimes >= battleCampaign.Data.DailyMaxNumber && battleCampaign.Data.DailyMaxNumber > 0)
        {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_NOTENOUGHBATTLETIMES);
            return;
        }

        //通关次数为0无法扫荡
        if (battleCampaign.WinTimes <= 0)
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,LanguageCache.Get("TXT_RUSHNOWIN"),TxtConstants.TXT_YES,TxtConstants.TXT_NO);
            return;
        }

		if(battleCampaign.StarLevel<3)
		{
			MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,LanguageCache.Get("TXT_RUSHNOTENOUGHSTAR"),TxtConstants.TXT_YES,TxtConstants.TXT_NO);
            return;
		}

		List<object> args = new List<object>();
		args.Add(battleCampaign);
		args.Add(new OnEvent(onRushPanelFormationClick));
		args.Add(new OnEvent(onRushPanelRushClick));
		args.Add(new OnEvent(onRushPanelCloseClick));
		rushPanel = (PopBattleRushPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/battleRushMenuControl",args);
	}

	private void onBoxClick(object arg)
	{
		if (campaignList != null && campaignList.Count > 0)
		{
			
			// A pending reward is claimed from the server; otherwise the reward contents are
			// previewed with the claim button hidden.
			RewardSource source = CYMEZO.Game.CampaignHelper.GetCampaignChapterReward(campaignList[0].Data);
			
			Reward reward = null;
			if(source != null)
			{
				reward = LocalCache.Gamer.RewardList.Find(r => r.RewardID == source.RewardID);
			}
			if(reward != null)
			{
				//领取奖励
				WaitingManager.getInstance().StartConnecting();
				DataSender.GetReward(reward.RewardID);
			}
			else if(source != null)
			{
				List<object> args = new List<object>();
				args.Add(source.RewardValueList);
				args.Add(source.RewardItemRewardList);
				args.Add(null);
				args.Add(0);	
				args.Add(TxtConstants.TXT_HINTREWARD);	//隐藏领取按钮
				MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl",args,true);
			}
		}
	}

	/// <summary>
	/// Returns 0 when there are no stages or no chapter reward is found.
	/// </summary>
	int getStarRewardID()
	{
		int rewardID = 0;
		if(campaignList!=null&&campaignList.Count>0)
		{
			CampaignHistory history = campaignList[0];
			RewardSource source = CYMEZO.Game.CampaignHelper.GetCampaignChapterReward(campaignList,history.Data);
			if(source != null)
			{
				rewardID = source.RewardID;
			}
		}
		return rewardID;
	}

	[Observer(NotifyType.RewardGet)]
	public void getRewardDone(GameEvent evt)	//章节奖励
	{
		// The first event argument is the claimed reward ID, looked up in the cached reward
		// sources to show what was gained.
		int rewardID = (int)evt.getArgs()[0];
		WaitingManager.getInstance().StopConnecting();
		List<RewardSource> rewardlist = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();
		RewardSource source = rewardlist.Find(r=>r.RewardID == rewardID);
		List<object> args = new List<object>();
		args.Add(source.RewardValueList);
		args.Add(source.RewardItemRewardList);
		args.Add(null);
		args.Add(0);
		args.Add(TxtConstants.TXT_GET);
		MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl",args,true);
		if(menu!=null)
		{
			// After claiming, the box is shown as opened and can no longer be clicked.
			menu.setStarBoxOpened(true);
			menu.setStarBoxEnable(false,true);
		}
	}

	private void onDropClick(object arg)
	{
		if (arg == null)
			return;
		
		int n = int.Parse((string)arg);
		// Stores the stage so the drop panel and later callbacks show the same row.
		battleCampaign = campaignList[n];

		List<object> args = new List<object>();
		args.Add(battleCampaign);
		args.Add(new OnEvent(onDropFinishOver));
		dropPanel = (PopBattleDropPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/battleDropMenuControl",args);
	}

	void onDropFinishOver(object arg){
		if(dropPanel!=null)
			dropPanel.close(null);
	}

	/// <summary>
	/// Checks the daily limit, then opens the formation window with BattleFieldEnter as its confirm
	/// callback.
	/// </summary>
	private void onEnterBattleClick(object arg){ //进入关卡
		
		if (arg == null)
			return;
		
		int n = int.Parse((string)arg);
		battleCampaign = campaignList[n];
		
		
		if(battleCampaign.DailyTimes >= battleCampaign.Data.DailyMaxNumber && battleCampaign.Data.DailyMaxNumber > 0)
		{
			TipsManager.GetInstance().ShowTips(TxtConstants.TXT_NOTENOUGHBATTLETIMES);
		}
		else
		{
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl",new object[]{new OnEvent(BattleFieldEnter), windowFullBG, false, 1, null});
		}
	}

	private void BattleFieldEnter(object arg){
		if (arg == null)
			return;
		// arg holds the top window and the chosen formation index; room, energy and a non-empty
		// campaign formation are checked in that order before anything is sent.
		List<object> objs = (List<object>) arg;
		GameObject topWindow = (GameObject) objs[0];
		int formationIndex = (int) objs[1];
		if(!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0,topWindow))
			return;
		if(!UIDataManager.getInstance().getMainMenu().checkHaveEnoughEnergy(battleCampaign.Data.CostEnergy))
			return;

		//阵法为空返回
		if(HeroHelper.GetFormationHeroList(LocalCache.Gamer,FormationType.Campaign).Count <=0)
		{
			MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,TxtConstants.TXT_FORMATION_INVALID,TxtConstants.TXT_YES,TxtConstants.TXT_NO);
			return;
		}

        // The return position depends on whether this stage (looked up by prefix among Normal
        // stages) is the player's latest one.
        CampaignHistory lastBattle = CampaignHelper.GetCampaignLast(LocalCache.Gamer);
        CampaignSource last = CampaignHelper.GetCampaignSourceByPrefix(battleCampaign.Data.Prefix, CampaignType.Normal);
        Redirection direction = new Redirection();


        if (battleCampaign.Data.Type == CampaignType.Elite)
        {
            direction.Type = RedirectionType.EliteCampaign;
        }
        else if (battleCampaign.Data.Type == CampaignType.Normal)
        {
            direction.Type = RedirectionType.Campaign;
        }
		else
		{
			direction.Type = RedirectionType.TimeLimitCampaign;
		}

        string[] strs = battleCampaign.Data.Prefix.Split('-');

        // Example: prefix 2-3-4 that is the latest stage gives 2-3-4-1; not the latest and Normal
        // gives 2-3-4; Elite keeps only 2-3.
        if (last != null && lastBattle.CampaignID == last.CampaignID)
        {
            direction.ID = battleCampaign.Data.Prefix + "-1";
        }
        else if (battleCampaign.Data.Type == CampaignType.Normal)
        {
            direction.ID = strs[0] + "-" + strs[1] + "-" + strs[2];
        }
        else if (battleCampaign.Data.Type == CampaignType.Elite)
        {
            direction.ID = strs[0] + "-" + strs[1];
        }
		else
		{
			direction.ID = strs[0] + "-" + strs[1];
		}

		// Time-limited stages store an empty position ID.
		if(direction.Type == RedirectionType.TimeLimitCampaign)
		{
			direction.ID = string.Empty;
		}

        // The return position is saved before the enter request, so the UI can come back to this
        // chapter after the battle.
        UIDataManager.getInstance().setLastPos(direction);
        
		WaitingManager.getInstance().StartConnecting();
		DataSender.EnterCampaign(battleCampaign.Data.CampaignID, formationIndex);
	}

	private void onResetBattleClick(object arg){//重置关卡
		
		if(arg == null)
			return;

		int n = int.Parse((string)arg);
		battleCampaign = campaignList[n];

        // The reset limit follows VIP level, and the cost depends on how many resets this stage
        // has already had today.
        int chapterResetTimes = Calculation.Instance().GetEliteCampaignResetTimes(LocalCache.Gamer.VIPLevel);
        int chapterResetCost = Calculation.Instance().GetEliteCampaignResetCost(battleCampaign.DailyResetTimes);
        if (battleCampaign.DailyResetTimes >= chapterResetTimes)
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_RESETMAX, TxtConstants.TXT_YES, TxtConstants.TXT_NO);
            return;
        }

        List<object> objs = new List<object>();
        objs.Add(new OnEvent(onResetBattleDone));
        objs.Add(chapterResetCost + string.Empty);
        objs.Add(TxtConstants.TXT_USERMBBUYRESET);
        objs.Add(2);
        // The purchase popup calls onResetBattleDone on confirm, which sends the reset for the
        // stored stage.
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl", objs);

	}

	private void onResetBattleDone(object arg)
	{
		DataSender.ResetCampaign (battleCampaign.Data.CampaignID);
	}

	[Observer(NotifyType.CampaignRenewHistory)]
	public void OnBattleRenew(GameEvent evt)
	{
		// Server sent updated stage histories; the rows are rebuilt from them.
		resetCampaignList();
	}

    /// <summary>
    /// Counters are copied into the existing objects so list order and menu indices stay unchanged;
    /// stages missing from the cache keep their old values, and stars and drop history are not
    /// copied.
    /// </summary>
    private void resetCampaignList()
    {
        foreach (CampaignHistory history in campaignList)
        {
            CampaignHistory newHistory = LocalCache.Gamer.CampaignHistoryList.Find(c =>
            {
                return c.CampaignID == history.CampaignID;
            });
            if (newHistory == null)
                continue;
            history.DailyResetTimes = newHistory.DailyResetTimes;
            history.DailyTimes = newHistory.DailyTimes;
            history.TotalTimes = newHistory.TotalTimes;
            history.WinTimes = newHistory.WinTimes;

        }
        this.refreshList();
    }
	
	private void onCloseClick(object arg){
		this.close (null);
	}
	
	[Observer(NotifyType.BattleLoaded)] 
	public void OnBattleLoaded(GameEvent evt)
	{
		model.GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_BATTLE_ENTER);
		// Unbinds before the arena scene loads, so this manager gets no further events.
		ClientNotifier.Instance().Unbind<PopBattleChapterListManager>(this);
		WaitingManager.getInstance().StopConnecting ();
		SceneManager.getInstence().loadScene(SceneType.ARENA);
	}

	[Observer(NotifyType.ShopUpdate)]
	public void OnShopUpdate(GameEvent evt)
	{
        // The first event argument is the shop type; only an Elite shop update opens the master
        // shop.
        int type = (int)evt.getArgs()[0];
		if(type == (int)ShopType.Elite)
		{
			UIDataManager.getInstance().getMainMenu().openShopMaster();
		}
	}
}
