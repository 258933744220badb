/*
 * Runs the arena screen. It first loads a full-screen background, or reuses one passed in, and
 * then, after a short delay, loads the arena menu and two hero-head templates. Update does nothing
 * until all four load flags are set. After that it handles pending redraws signalled through
 * needRefresh and ticks the cooldown display. Button handlers show a waiting indicator, bind the
 * panel to ClientNotifier and send a request. The matching Observer method stops the indicator,
 * unbinds and either flags a redraw or loads the arena scene. Popups opened along the way are kept
 * in fields so destory and hide can reach them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using COTK.Controllers;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using model;
using model.hero;
using ui;
using utils;
using CYMEZO.Scene;


namespace view.ui
{
    public class HeroArenaPanel : NUIManager
    {
        /// <summary>
        /// Prefab names passed to UIManager.openUI; the background name is loaded by open, and the
        /// other three are loaded together by openList.
        /// </summary>
        protected const string UI_PREFAB = "UIArenaMenu";
        protected const string BG_PREFAB = "UIFullBG";
        protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
        protected const string HEROBIGITEM_PREFAB = "heroHeadPrefab";

        /// <summary>
        /// Assigned in onInstantiated, which runs after the background has loaded, so methods that
        /// can run earlier check it for null.
        /// </summary>
        protected UIArenaMenu menu;
		protected HeroHeadPrefab heroList;
		protected UIFullBGMenu bgmenu;
		
        protected GameObject window;
        protected GameObject windowBG;

        /// <summary>
        /// Template arrays taken from the loaded head prefabs; only element 0 of each is cloned,
        /// small heads for the player's formation and big heads for the rival slots.
        /// </summary>
        protected GameObject[] heroItems;
		protected HeroHeadPrefab heroBigList;
        protected GameObject[] heroBigItems;
		
        protected onArenaCallback closeCallBack;
        protected ArenaGamerDisplay activeData;
        /// <summary>
        /// Time.time of the last cooldown label update; Update rewrites the countdown at most about
        /// once per second.
        /// </summary>
        protected float lastTime;
        /// <summary>
        /// Set by server observers and formation callbacks and consumed by Update once every asset
        /// is loaded, so a reply that arrives before loading finishes is still drawn later.
        /// </summary>
        protected bool needRefresh;

        /// <summary>
        /// Indexes into each rival slot's UIRefrence.objs array; the slot's referenced children
        /// must be ordered to match these positions.
        /// </summary>
        private static readonly int RIVALITEM_BG = 0;
        private static readonly int RIVALITEM_DEFEAT = 1;
        private static readonly int RIVALITEM_HEAD = 2;
        private static readonly int RIVALITEM_NAME = 3;
        private static readonly int RIVALITEM_SELECT = 4;
        private static readonly int RIVALITEM_POWER = 5;
        private static readonly int RIVALITEM_RANK = 6;
        /// <summary>
        /// Chest sprite names indexed by win count from 0 to 5.
        /// </summary>
        private string[] BaoXiangOpenName = { "baoxiang00a", "baoxiang01a", "baoxiang02a", "baoxiang03a", "baoxiang04a", "baoxiang05a" };
        private string[] BaoXiangOpenEfx = { "FX/baoxiang1open", "FX/baoxiang1open", "FX/baoxiang2open", "FX/baoxiang3open", "FX/baoxiang4open", "FX/baoxiang5open" };
        private string[] BaoXiangShakeEfx = { "FX/baoxiang1shake", "FX/baoxiang1shake", "FX/baoxiang2shake", "FX/baoxiang3shake", "FX/baoxiang4shake", "FX/baoxiang5shake" };
        /// <summary>
        /// Index 0 is the loss flag sprite and index 1 the win flag sprite.
        /// </summary>
        private string[] FlagName = { "qizhi01", "qizhi02" };
		
        /// <summary>
        /// All four flags must be true before Update touches the menu.
        /// </summary>
        protected bool MenuLoaded = false;
		protected bool HeadLoaded = false;
		protected bool HeadBigLoaded = false;
        protected bool BGLoaded = false;

        private PopArenaRulePanel popRulePanel;
		private PopArenaFreePanel popFreePanel;
		
        private PopArenaRivalPanel popRivalPanel;
        private PopArenaRankListPanel popRankPanel;
        private PopArenaRecordListPanel popRecordPanel;
        private PopArenaBuyTimesPanel popBuyTimesPanel;
        private PopArenaRewardPanel popRewardPanel;
        private PopRewardPanel RewardPanel;
		private HeroFormationPanel formationPanel;
        /// <summary>
        /// Set once a start request has been sent, so initChallengeButton does not reopen the start
        /// popup while the opponent list is still empty.
        /// </summary>
        private bool isStart;
        /// <summary>
        /// Position of the chosen rival in ArenaOpponentList, stored by onConfirmChallenge and sent
        /// by onConfirmChallengeDone after the formation screen returns.
        /// </summary>
        private int challengeIndex;
        /// <summary>
        /// Starts at -1, which matches no slot index, so initChallengeButton draws no selection
        /// marker from it until it holds a slot index.
        /// </summary>
        private int currentRivalIndex = -1;
        /// <summary>
        /// Starts true so the first refresh builds the formation heads; the formation callbacks set
        /// it again to force a rebuild.
        /// </summary>
        private bool needRefreshFormation = true;

        #region NUIManager
        /// <summary>
        /// Waits for all four assets. Then it either performs a pending full refresh, rebuilding
        /// the formation heads only when asked, or updates the cooldown display from the server
        /// clock.
        /// </summary>
        void Update()
        {
            if (MenuLoaded && HeadLoaded && BGLoaded && HeadBigLoaded)
            {
                if (needRefresh)
                {
                    refreshData();
                    if (needRefreshFormation)
                    {
                        initFormation();
                        needRefreshFormation = false;
                    }
                    needRefresh = false;
                }
                else
                {
                    // Throttle example: with lastTime 10.2 and Time.time 11.3 the difference 1.1
                    // exceeds 1, so the labels update and lastTime becomes 11.3.
                    if (Time.time - lastTime > 1)
                    {
                        lastTime = Time.time;
                        // A comparison result of zero or less means the next challenge time has
                        // been reached, so the cooldown display is switched off.
                        if (LocalCache.Gamer.ArenaNextChallengeTime.CompareTo(LocalCache.Server.ServerTime) <= 0)//冷却时间
                        {
                            menu.setGemNum(50 + string.Empty);
                            menu.showCD(false, true);
                        }
                        else
                        {
                            if (LocalCache.Gamer.VIPLevel >= 3)//不论多少级vip，只要够3级就能免费清理cd
                                menu.showCD(true, true);
                            else
                                menu.showCD(true, false);
                            menu.setCDCostTxt(50 + string.Empty);
                            // Remaining cooldown is the difference between the next challenge time
                            // and server time, shown as a formatted countdown.
                            var time = LocalCache.Gamer.ArenaNextChallengeTime - LocalCache.Server.ServerTime;
                            menu.setCDTimeTxt(TimeSpanHelpers.FormatHHDDSS(time));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes each popup that was opened, then the menu and both head lists. The background is
        /// closed only when open did not receive one, because a background passed in is left for
        /// the caller.
        /// </summary>
        public override void destory(object arg)
        {
            if (RewardPanel != null)
                RewardPanel.close(null);
            if (popRewardPanel != null)
                popRewardPanel.close(null);
            if (popBuyTimesPanel != null)
                popBuyTimesPanel.close(null);
            if (popRecordPanel != null)
                popRecordPanel.close(null);
            if (popRankPanel != null)
                popRankPanel.close(null);
            if (popRivalPanel != null)
                popRivalPanel.close(null);
            if (popFreePanel != null)
                popFreePanel.close(null);
            if (popRulePanel != null)
                popRulePanel.close(null);
            if (menu != null)
                menu.close();
            if (!isHasBG && bgmenu != null)
            {
                // Resets the background atlas to 0 before closing, undoing the setBGAtlas(1)
                // applied in onBgInstantiated.
                bgmenu.setBGAtlas(0);
                bgmenu.close();
            }
            // Undoes pauseMainCamera and the main menu bar hiding done in onBgInstantiated.
            model.GameManager.getInstance().restoreMainCamera();
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
			if (heroList != null)
				heroList.close();
			if (heroBigList != null)
				heroBigList.close();
			// The panel's own object is destroyed last, after every field has been used.
			UnityEngine.Object.Destroy(this.gameObject);
        }
		
		/// <summary>
		/// Moves the menu far off screen instead of deactivating it, so reopen can restore it by
		/// resetting localPosition; only the free and rival popups are hidden along with it.
		/// </summary>
		public override void hide(object arg)
        {
			if (menu != null)
				menu.transform.localPosition = new Vector3(0f, 3000f, 0f);
			if (bgmenu != null)
				bgmenu.setBGAtlas(0);
			if (popFreePanel != null)
				popFreePanel.hide(null);
			if (popRivalPanel != null)
				popRivalPanel.hide(null);
        }
		
		/// <summary>
		/// Mirrors hide: hides the main menu bars again, moves the menu back to the origin,
		/// restores background atlas 1 and reopens the free and rival popups.
		/// </summary>
		public override void reopen(object arg)
        {
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
			if (menu != null)
			{
				UIRefrence reference = windowBG.GetComponent<UIRefrence>();
				menu.transform.localPosition = Vector3.zero;
			}
			if (bgmenu != null)
				bgmenu.setBGAtlas(1);
			if (popFreePanel != null)
				popFreePanel.reopen(null);
			if (popRivalPanel != null)
				popRivalPanel.reopen(null);
        }

		/// <summary>
		/// arg, when given, is a List&lt;object&gt; whose first element may be an existing
		/// background object. In that case the background load is skipped and onBgInstantiated runs
		/// at once with isHasBG set, so destory leaves that background open.
		/// </summary>
		public override void open(object arg)
        {
            if (arg != null)
            {
                List<object> args = (List<object>)arg;
                if (args[0] != null)
                    this.windowBG = (GameObject)args[0];
            }
            if (windowBG == null)
            {
                string[] prefabName = { BG_PREFAB };
                // Background load; onBgInstantiated continues the chain when the instance is
                // ready.
                UIManager.getInstance().openUI(prefabName, onOpenCompleted, new OnInstantiateOver[] { onBgInstantiated }, anchor, true);
            }
            else
            {
                isHasBG = true;
                onBgInstantiated(windowBG);
            }
        }
		
		/// <summary>
		/// Loads the menu and both head templates together; the callbacks are listed in the same
		/// order as the prefab names, one handler per prefab.
		/// </summary>
		private void openList()
		{
			string[] prefabName = { UI_PREFAB, HEROITEM_PREFAB, HEROBIGITEM_PREFAB };
			UIManager.getInstance().openUI(prefabName, onOpenCompleted, new OnInstantiateOver[] { onInstantiated, onHeroItemInstantiated, onHeroBigItemInstantiated }, anchor, true);
		}
        #endregion

        private void onOpenCompleted(GameObject go)
        {
        }

        #region onInstantiated
		/// <summary>
		/// Wires every menu button to its handler and keeps the window inactive until refreshData
		/// first shows it. It also decides how data arrives: a cached opponent list only flags a
		/// redraw, while an empty one sends QueryArena.
		/// </summary>
		private void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<UIArenaMenu>();
                menu.registCloseClick(close);
                menu.registFormationClick(onFormationClick);
                menu.registRuleClick(onRuleClick);
                menu.registRefreshClick(doRefresh);
                menu.registRivalClick(onRivalItemClick);
                menu.registRankClick(onRankClick);
                menu.registRecordClick(onRecordClick);
                menu.registCDClick(doCleanCD);
                menu.registShopClick(onShopClick);

                MenuLoaded = true;
                this.window.SetActive(false);
                menu.setCDTimeTxt(string.Empty);
                List<ArenaGamerDisplay> rivalList = LocalCache.Gamer.ArenaOpponentList;
				menu.ImgRewardBox.spriteName = string.Empty;
                if (rivalList.Count > 0)
                    needRefresh = true;
                else
                    QueryArena();
            }
        }
		
		/// <summary>
		/// Stores the small-head template array used by initFormation and marks the small heads as
		/// loaded.
		/// </summary>
		private void onHeroItemInstantiated(GameObject heroItem)
		{
			if (heroItem != null)
			{
				heroList = heroItem.GetComponent<HeroHeadPrefab>();
				heroItems = heroList.atlasPrefab;
				HeadLoaded = true;
			}
		}
		
		/// <summary>
		/// Stores the big-head template array used for rival slots and marks the big heads as
		/// loaded.
		/// </summary>
		private void onHeroBigItemInstantiated(GameObject heroItem)
		{
			if (heroItem != null)
			{
				heroBigList = heroItem.GetComponent<HeroHeadPrefab>();
				heroBigItems = heroBigList.atlasPrefab;
				HeadBigLoaded = true;
			}
		}

        /// <summary>
        /// Records the background, marks it loaded, pauses the main camera and hides the main menu
        /// bars while the arena screen is up.
        /// </summary>
        private void onBgInstantiated(GameObject windowBG)
        {
            this.windowBG = windowBG;
            if (this.windowBG != null)
            {
                UIRefrence reference = windowBG.GetComponent<UIRefrence>();
                bgmenu = this.windowBG.GetComponent<UIFullBGMenu>();
                BGLoaded = true;
				// openList runs 0.01 seconds later through Invoke, which finds the method by its
				// name string, so renaming openList would stop the menu from loading without any
				// compile error.
				Invoke("openList" , 0.01f);
				model.GameManager.getInstance().pauseMainCamera();
                CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
				CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
                bgmenu.setBGAtlas(1);
            }
        }
        #endregion

        /// <summary>
        /// Draws the whole menu from LocalCache: power, rank, cooldown, loss and win flags and the
        /// reward chest. When a round is over it opens the reward popup instead of drawing the
        /// rival slots.
        /// </summary>
        protected void refreshData()
        {
            if (menu != null)
            {
				if(!window.active)
					window.SetActive(true);
				
				// Power is computed from the same hero list that initFormation turns into heads.
				List<HeroContainer> poolContainer = HeroHelper.GetHeroList(LocalCache.Gamer, -1);
				int myPower = Calculator.calculatorFormationPower(poolContainer);
				menu.setPowerTxt(myPower);
                // A rank of zero or less is shown as an empty label.
                if (LocalCache.Gamer.ArenaRank > 0)
                    menu.setRankTxt(LocalCache.Gamer.ArenaRank + string.Empty);
                else
                    menu.setRankTxt(string.Empty);

                //冷却
                if (LocalCache.Gamer.ArenaNextChallengeTime.CompareTo(LocalCache.Server.ServerTime) <= 0)//冷却时间
                {
                    menu.setGemNum(50 + string.Empty);
                    menu.showCD(false, true);
                }
                else
                {
                    if (LocalCache.Gamer.VIPLevel >= 3)//不论多少级vip，只要够3级就能免费清理cd
                        menu.showCD(true, true);
                    else
                        menu.showCD(true, false);
                    menu.setCDCostTxt(50 + string.Empty);
                    // Here the absolute next challenge time is shown; Update replaces it with a
                    // remaining-time countdown on its next once-per-second tick.
                    menu.setCDTimeTxt(LocalCache.Gamer.ArenaNextChallengeTime.ToShortTimeString());
                }
                // Flag slots below the loss count get the loss sprite and the rest are blanked;
                // with 2 losses, slots 0 and 1 show the flag and every later slot is empty.
                int lose = LocalCache.Gamer.ArenaLose;
                UIRefrence flagRef = menu.GridFlag.GetComponent<UIRefrence>();
                for (int i = 0; i < flagRef.objs.Length; i++)
                {
                    Transform flagTransform = flagRef.objs[i].transform;
                    UISprite flagSprite = flagTransform.GetComponent<UISprite>();
                    if (i >= lose)
                    {
                        flagSprite.spriteName = string.Empty;
                    }
                    else
                    {
                        flagSprite.spriteName = FlagName[0];
                    }
                }
                // The loss hint is visible only while there are no losses.
                if (lose > 0)
                    NGUItools.ShowGameObject(menu.hintLose, false, 0);
                else
                    NGUItools.ShowGameObject(menu.hintLose, true, 0);

                // Win flags all use the win sprite; slots at or beyond the win count are greyed
                // instead of blanked, so the total number of slots stays visible.
                int win = LocalCache.Gamer.ArenaWin;
                flagRef = menu.GridWinFlag.GetComponent<UIRefrence>();
                for (int i = 0; i < flagRef.objs.Length; i++)
                {
                    Transform flagTransform = flagRef.objs[i].transform;
                    UISprite flagSprite = flagTransform.GetComponent<UISprite>();
                    if (i >= win)//置灰
                    {
                        flagSprite.spriteName = FlagName[1];
                        NGUItools.SpriteChangeToGrey(flagRef.objs[i], false);

                    }
                    else
                    {
                        flagSprite.spriteName = FlagName[1];
                        NGUItools.SpriteChangeToColor(flagRef.objs[i], Color.white, false);
                    }
                }
                // The win hint is visible only while there are no wins.
                if (win > 0)
                    NGUItools.ShowGameObject(menu.hintWin, false, 0);
                else
                    NGUItools.ShowGameObject(menu.hintWin, true, 0);


                // A round ends at 5 wins or 3 losses. For example, 2 wins and 3 losses gives
                // reward 2, which picks the chest sprite and is passed to the reward popup
                // together with onRewardBack.
                if (win >= 5 || lose >= 3)
                {
					int reward = Mathf.Min(5, win);
					menu.ImgRewardBox.spriteName = BaoXiangOpenName[reward];
                    List<object> listData = new List<object>();
                    listData.Add(reward);
                    listData.Add(new OnEvent(onRewardBack));
					popRewardPanel = (PopArenaRewardPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRewardControl", listData, false, false);
                    // The chest sprite is cleared right after the popup is created, so the menu
                    // shows no chest behind it.
                    menu.ImgRewardBox.spriteName = string.Empty;
                }
                else
                {
					// Round still running: show the chest for the current win count and draw the
					// rival slots.
					menu.ImgRewardBox.spriteName = BaoXiangOpenName[win];
                    refreshDetail();
                }
            }
        }

        /// <summary>
        /// Called from the reward popup. It requests the arena reward with the panel bound for the
        /// reply and sets the chest sprite from the current win count.
        /// </summary>
        private void onRewardBack(object arg)
        {
            WaitingManager.getInstance().StartConnecting();
            ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
            DataSender.GetArenaReward();
			int reward = LocalCache.Gamer.ArenaWin;
			menu.ImgRewardBox.spriteName = BaoXiangOpenName[reward];
        }

        public void RewardDone(object arg)
        {
        }

        /// <summary>
        /// Passed to the reward box popup created in arenaFinish; it re-queries arena state so the
        /// next round's data is fetched.
        /// </summary>
        private void onRewardOver(object arg)
        {
            QueryArena();
        }

        protected void refreshDetail()
        {
            if (menu != null)
            {
                initChallengeButton();
            }
        }

        /// <summary>
        /// With no opponents and no start request yet, opens the start popup. Otherwise it clears
        /// every rival slot, then fills up to three from the list returned by getRivalList,
        /// skipping null entries.
        /// </summary>
        protected void initChallengeButton()
        {
            int index = 0;
            List<ArenaGamerDisplay> rivalList = LocalCache.Gamer.ArenaOpponentList.ToList();
            //初始化挑战对手列表
            if (!isStart && rivalList.Count <= 0) 
            {
                startArena();
            }
            else
            {             
                UIRefrence reference = menu.GridRival.GetComponent<UIRefrence>();
                for (int i = 0; i < reference.objs.Length; i++)
                {

                    UIRefrence itemReference = reference.objs[i].GetComponent<UIRefrence>();
                    itemReference.objs[RIVALITEM_NAME].GetComponent<UILabel>().text = string.Empty;
                    itemReference.objs[RIVALITEM_POWER].GetComponent<UILabel>().text = string.Empty;
                    itemReference.objs[RIVALITEM_RANK].GetComponent<UILabel>().text = string.Empty;
                    // Each slot's button argument is reset here and later set to the rival's
                    // GamerID, which onRivalItemClick uses to find the rival.
                    reference.objs[i].GetComponent<UIButtonMessageWithArg>().args = "0";
                    // Removes the previous head so repeated refreshes do not stack heads in the
                    // same slot.
                    if (itemReference.objs[RIVALITEM_HEAD].transform.childCount > 0)
                        GameObject.Destroy(itemReference.objs[RIVALITEM_HEAD].transform.GetChild(0).gameObject);
                }
                rivalList = UIDataManager.getInstance().getRivalList(rivalList);
                foreach (ArenaGamerDisplay gamer in rivalList)
                {
					if(gamer == null)
						continue;
					// Only three slots are filled; returning here leaves any later rivals undrawn.
					if (index >= 3)
						return;
                    int avatarIndex = 1;
                    if (gamer.Avatar != null && !gamer.Avatar.Equals(string.Empty))
                        avatarIndex = int.Parse(gamer.Avatar);

                    // A rival's head is a clone of the big-head template showing the leader taken
                    // from that rival's battle hero list.
                    GameObject heroHead = Instantiate(heroBigItems[0]) as GameObject;
                    UIRefrence itemReference = reference.objs[index].GetComponent<UIRefrence>();
                    reference.objs[index].GetComponent<UIButtonMessageWithArg>().args = gamer.GamerID + string.Empty;

                    if (heroHead != null)
                    {
                        HeroHeadComponent headComponent = heroHead.GetComponent<HeroHeadComponent>();
                        var leader = HeroHelper.GetHeroListLeaderByBattleInfo(gamer.BattleHeroList);
                        headComponent.setHeadWithArgs(leader, null);
                        // The head's collider is disabled so the head itself takes no touch input.
                        heroHead.collider.enabled = false;
                        // After reparenting, the local position and scale are reset so the head
                        // sits at the slot anchor at its natural size.
                        heroHead.transform.parent = itemReference.objs[RIVALITEM_HEAD].transform;
                        heroHead.transform.localPosition = Vector3.zero;
                        heroHead.transform.localScale = new Vector3(1, 1, 1);

                    }

                    itemReference.objs[RIVALITEM_NAME].GetComponent<UILabel>().text = gamer.Name;
                    List<HeroContainer> poolContainer = HeroHelper.GetHeroListByBattleInfo(gamer.BattleHeroList);
                    int rivalPower = Calculator.calculatorFormationPower(poolContainer);
                    itemReference.objs[RIVALITEM_POWER].GetComponent<UILabel>().text = rivalPower + string.Empty;
                    itemReference.objs[RIVALITEM_RANK].GetComponent<UILabel>().text = gamer.Rank + string.Empty;
                    // Only the slot whose position equals currentRivalIndex shows the selection
                    // marker.
                    if (currentRivalIndex == index)
                    {
                        itemReference.objs[RIVALITEM_SELECT].SetActive(true);
                    }
                    else
                    {
                        itemReference.objs[RIVALITEM_SELECT].SetActive(false);
                    }
					
                    index++;
                }
            }
        }
		
		/// <summary>
		/// Builds one small head per hero from the player's hero list and hands them all to
		/// menu.updateFormation. Update calls it only when needRefreshFormation is set.
		/// </summary>
		private void initFormation()
		{
			if(menu != null)
			{
				List<HeroContainer> heroList = HeroHelper.GetHeroList(LocalCache.Gamer, -1);
				List<GameObject> leaderList = new List<GameObject>();
				foreach(HeroContainer hero in heroList)
				{
					GameObject heroHead = Instantiate(heroItems[0]) as GameObject;
					HeroHeadComponent headComponent = heroHead.GetComponent<HeroHeadComponent>();
					headComponent.setHero(hero);
					leaderList.Add(heroHead);
				}
				menu.updateFormation(leaderList);
			}
		}

        private void onRankClick(object arg)
        {
            UIDataManager.getInstance().getMainMenu().OnArenaRankClick(null);
        }
        private void onShopClick(object arg)
        {
            UIDataManager.getInstance().getMainMenu().onEnterArenaShop(null);
        }
        private void onRecordClick(object arg)
        {
            // The cached challenge history list is passed to the record popup as the first element
            // of its data list.
            List<ArenaChallengeHistory> record = LocalCache.Gamer.ArenaChallengeHistoryList;
            List<object> recordData = new List<object>();
            recordData.Add(record);
            popRecordPanel = (PopArenaRecordListPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRecordControl", recordData, false, false);
        }
        private void onRuleClick(object arg)
        {
            // Rule popup text comes from two language keys, title and content.
            RuleTxt ruleTxt = new RuleTxt(LanguageCache.Get("rules-arena-title"), LanguageCache.Get("rules-arena-content"));
            popRulePanel = (PopArenaRulePanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRuleControl", ruleTxt, false, false);
        }
        /// <summary>
        /// Pushes the formation screen with confirm callback, shared background, true, -1 and a set
        /// callback; both callbacks flag a redraw that also rebuilds the formation heads.
        /// </summary>
        private void onFormationClick(object arg)
        {
			formationPanel = (HeroFormationPanel)MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl", new object[] {
                new OnEvent(onFormationConfirm), windowBG, true, -1,
				new OnEvent(onFormationSetClick) });
        }
		
        /// <summary>
        /// Closes the formation screen if it is open and asks Update to redraw everything,
        /// including the formation heads.
        /// </summary>
        private void onFormationConfirm(object arg)
        {
			if(formationPanel != null)
				formationPanel.close(null);
            needRefresh = true;
            needRefreshFormation = true;
        }
		
        private void onFormationSetClick(object arg)
        {
            needRefresh = true;
            needRefreshFormation = true;
        }

        /// <summary>
        /// arg is the GamerID string stored on the clicked slot in initChallengeButton. The
        /// matching slot is highlighted and the others are cleared, then the rival popup opens with
        /// the rival, onConfirmChallenge, the rival's power as text and two more fixed arguments.
        /// </summary>
        private void onRivalItemClick(object arg)
        {
            string index = (string)arg;
            List<ArenaGamerDisplay> rivalList = LocalCache.Gamer.ArenaOpponentList;
            ArenaGamerDisplay rivalGamer = rivalList.Find(a => index.Equals(a.GamerID + string.Empty));
            UIRefrence reference = menu.GridRival.GetComponent<UIRefrence>();
            for (int i = 0; i < reference.objs.Length; i++)
            {

                UIRefrence itemReference = reference.objs[i].GetComponent<UIRefrence>();
                string id = reference.objs[i].GetComponent<UIButtonMessageWithArg>().args;
                if (index.Equals(id))
                {
                    itemReference.objs[RIVALITEM_SELECT].SetActive(true);
                }
                else
                {
                    itemReference.objs[RIVALITEM_SELECT].SetActive(false);
                }
            }
            // Highlights are updated even when no rival matches the id; only the popup is skipped.
            if (rivalGamer == null)
                return;
            List<HeroContainer> poolContainer = HeroHelper.GetHeroListByBattleInfo(rivalGamer.BattleHeroList);
			// The power computed here is the rival's, taken from their battle hero list.
			int myPower = Calculator.calculatorFormationPower(poolContainer);
			string totalPower = myPower + string.Empty;

            List<object> data = new List<object>();
            data.Add(rivalGamer);
            data.Add(new OnEvent(onConfirmChallenge));
            data.Add(true);
			data.Add(totalPower);
			data.Add(2);
			popRivalPanel = (PopArenaRivalPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRivalControl", data, false, false);
        }

        /// <summary>
        /// Refuses to continue while the cooldown is running. It then stores the rival's list
        /// position and pushes the formation screen with formation 1; the challenge itself is sent
        /// only from onConfirmChallengeDone.
        /// </summary>
        private void onConfirmChallenge(object arg)
        {
            if (arg == null)
                return;
            if (LocalCache.Gamer.ArenaNextChallengeTime.CompareTo(LocalCache.Server.ServerTime) > 0)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ARENACDNOTENTER"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                return;
            }
            ArenaGamerDisplay target = (ArenaGamerDisplay)arg;
			List<ArenaGamerDisplay> list = LocalCache.Gamer.ArenaOpponentList;
            challengeIndex = list.FindIndex(ag => (object)ag == (object)target);//ArenaGamerDisplay对象重写了Equals方法，所以这里要判断指向的是不是同一个对象
            if (challengeIndex >= 0)//如果列表中没有这个人则返回，可能是上次竞技场的对手
            {
				formationPanel = (HeroFormationPanel)MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl", new object[] {
                    new OnEvent(onConfirmChallengeDone), windowBG, false, 1, null });
            }
        }
        /// <summary>
        /// Requires at least one hero in formation 1 before anything is sent. The formation index
        /// is read from the second element of the list the formation screen returns, and
        /// challengeIndex comes from onConfirmChallenge.
        /// </summary>
        private void onConfirmChallengeDone(object arg)
        {
            if (HeroHelper.GetFormationHeroList(LocalCache.Gamer, 1).Count <= 0)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_FORMATION_INVALID, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                return;
            }
            if (arg == null)
                return;
            List<object> data = (List<object>)arg;
            int formationIndex = (int)data[1];
            WaitingManager.getInstance().StartConnecting();
            ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
            // enterResult handles the ArenaChallenge reply by loading the arena scene.
            DataSender.Challenge(challengeIndex, formationIndex);
        }

        /// <summary>
        /// First checks that the player can afford the next purchase, priced from today's purchase
        /// count, then checks the VIP-based daily purchase limit. Only after both checks pass does
        /// it close the start popup and send a paid start request.
        /// </summary>
        private void onUseBuyTimesClick(object args)
        {
            if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(Calculation.Instance().GetArenaBuyCost(LocalCache.Gamer.ArenaDailyBuyTime), GameValueType.RMB, true))
            {
                if (LocalCache.Gamer.ArenaDailyBuyTime >= Calculation.Instance().GetArenaDailyBuyTimes(LocalCache.Gamer.VIPLevel))
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_FULLTIMES"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                    return;
                }
				if(popFreePanel != null)
					popFreePanel.close(null);
                WaitingManager.getInstance().StartConnecting();
                ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
                DataSender.StartArena(true);
                // Marks the start as sent so initChallengeButton stops reopening the start popup.
                isStart = true;
            }
        }

        public void onUseBuyTimesDone(object args)
        {
        }

        private void onVipShopClick(object arg)
        {
            UIDataManager.getInstance().getMainMenu().onVipClick(null);
        }

        //刷新挑战列表
        protected void doRefresh(object args)
        {

            // Refreshing the rival list costs 50 of the RMB resource, the same amount shown on the
            // menu.
            if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(50, GameValueType.RMB, true))
            {
                WaitingManager.getInstance().StartConnecting();
                ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
                DataSender.RefreshList();
            }
        }

        //消除冷却时间（花钞票）
        private void doCleanCD(object args)
        {
            // Clearing the cooldown also costs 50 RMB; cleanCDDone handles the reply.
            if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(50, GameValueType.RMB, true))
            {
                WaitingManager.getInstance().StartConnecting();
                ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
                DataSender.CleanCooldown();
            }
        }

        /// <summary>
        /// Reply to CleanCooldown; the menu is redrawn on the next frame through needRefresh.
        /// </summary>
        [Observer(NotifyType.ArenaCleanCooldown)]
        public void cleanCDDone(GameEvent evt)
        {
            WaitingManager.getInstance().StopConnecting();
            ClientNotifier.Instance().Unbind<HeroArenaPanel>(this);
            needRefresh = true;
        }

        /// <summary>
        /// The panel stays bound to ClientNotifier until one of the Observer methods below unbinds
        /// it.
        /// </summary>
        private void QueryArena()
        {
            WaitingManager.getInstance().StartConnecting();
            ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
            DataSender.QueryArena();
        }

		/// <summary>
		/// Starts for free while today's challenges are below the VIP-based free count, for example
		/// 3 used of 5 free. Otherwise it opens the buy-times popup, whose buttons lead to the VIP
		/// shop or to onUseBuyTimesClick.
		/// </summary>
		private void onStartArenaClick(object arg)
        {
			int totalChallengeTimes = Calculation.Instance().GetArenaFreeChallengeTimes(LocalCache.Gamer.VIPLevel);
            int dayChallengeTimes = LocalCache.Gamer.ArenaDailyChallengeTime;
            if (dayChallengeTimes < totalChallengeTimes)
            {
				popFreePanel.close(null);
                WaitingManager.getInstance().StartConnecting();
                ClientNotifier.Instance().Bind<HeroArenaPanel>(this);
                bool isBuy = false;
                COTK.Controllers.DataSender.StartArena(isBuy);
                isStart = true;
            }
            else
            {
                List<object> data = new List<object>();
                // The first element of the buy-times popup data is left null; the two callbacks
                // follow it.
                data.Add(null);
                data.Add(new OnEvent(onVipShopClick));
                data.Add(new OnEvent(onUseBuyTimesClick));
                popBuyTimesPanel = (PopArenaBuyTimesPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaBuyTimesControl", data, false, false);

            }
        }
		
		/// <summary>
		/// Opens the start popup; its data list carries, in order, the start, rank, rule, record
		/// and shop handlers.
		/// </summary>
		private void startArena()
		{
			List<object> data = new List<object>();
            data.Add(new OnEvent(onStartArenaClick));
            data.Add(new OnEvent(onRankClick));
            data.Add(new OnEvent(onRuleClick));
            data.Add(new OnEvent(onRecordClick));
            data.Add(new OnEvent(onShopClick));
			popFreePanel = (PopArenaFreePanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaFreeControl", data, false, false);
		}
		
        #region 各种服务端返回执行逻辑
        /// <summary>
        /// Arena refresh reply: it flags a redraw and has UIDataManager reset its arena list before
        /// the next draw.
        /// </summary>
        [Observer(NotifyType.ArenaRefresh)]
        public void QueryResult(GameEvent evt)
        {
            WaitingManager.getInstance().StopConnecting();
            ClientNotifier.Instance().Unbind<HeroArenaPanel>(this);
            needRefresh = true;
            UIDataManager.getInstance().ResetArenaList();
        }

        /// <summary>
        /// Challenge reply: it saves a return position of type Arena with an empty ID, then loads
        /// the arena scene.
        /// </summary>
        [Observer(NotifyType.ArenaChallenge)]
        public void enterResult(GameEvent evt)
        {
            WaitingManager.getInstance().StopConnecting();
            ClientNotifier.Instance().Unbind<HeroArenaPanel>(this);
            Redirection pos = new Redirection();
            pos.Type = RedirectionType.Arena;
            pos.ID = string.Empty;
            UIDataManager.getInstance().setLastPos(pos);
			SceneManager.getInstence().loadScene(SceneType.ARENA);
        }

        /// <summary>
        /// Arena finish reply: it picks the arena reward row whose CompareValue equals the win
        /// count clamped to 5, so 7 wins uses the row for 5. It then shows that row's values and
        /// items, with onRewardOver re-querying arena when the popup closes.
        /// </summary>
        [Observer(NotifyType.ArenaFinish)]
        public void arenaFinish(GameEvent evt)
        {
            WaitingManager.getInstance().StopConnecting();
            ClientNotifier.Instance().Unbind<HeroArenaPanel>(this);
            int winTimes = Mathf.Min(5, LocalCache.Gamer.ArenaWin);
            RewardSource source = SourceCache<RewardSource>.GetSourceList().FirstOrDefault(r => r.Type == RewardType.Arena
                && r.CompareValue == winTimes);
            List<object> data = new List<object>();
            data.Add(source.RewardValueList);
            data.Add(source.RewardItemRewardList);
            data.Add(new OnEvent(onRewardOver));
            data.Add(0);
            RewardPanel = (PopRewardPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", data, false, false);
        }
        #endregion


    }
}
