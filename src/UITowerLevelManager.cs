/*
 * Drives a tower floor-selection screen: it loads a full-screen background, then the menu panel,
 * then builds one grid item per floor from the cached tower data. Calls run in a fixed order:
 * open, then onBgInstantiated, then a delayed openPanel, then onPanelInstantiated. After that,
 * Update runs initData on a later frame. Button handlers bind this object to ClientNotifier, show
 * the waiting indicator and send a request. The matching Observer method unbinds, stops the
 * indicator and applies the reply. windowBG, isHasBG, panelmenu, the two effect objects and the
 * pooled hero heads are shared by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK.Utils;
using COTK;
using UnityEngine;
using ui;
using model;
using model.hero;
using utils;
using CYMEZO.Game;
using CYMEZO.UIData;
using CYMEZO.Scene;
using DrasaNia.Framework;
using COTK.Controllers;

public class UITowerLevelManager : NUIManager
{
	protected const string PANEL_PREFAB = "UITowerLevelMenu";
	protected const string BG_PREFAB = "UIFullBG";
	protected GameObject windowPanel;
	protected GameObject windowBG;
	protected UITowerLevelMenu panelmenu;
	private bool BGLoaded = false;
	private bool MenuLoaded = false;
	private bool needRefresh = false;
	private bool isLoaded = false;
	protected List<GameObject> listBtn = new List<GameObject>();
    private PopTowerBriefManager towerBriefMenu;
    private PopSubInfoManager subManager;
    private GameObject battleEfx;
    private GameObject HintEfx;
    private UIFullBGMenu bgmenu;
	/// <summary>
	/// -1 means no grid build is pending. onPanelInstantiated stores the current frame here, and
	/// Update clears it once it runs initData.
	/// </summary>
	private int frameCount = -1;
    /// <summary>
    /// Hero head objects taken from ComponentCache in initData. freeData hands them back to the
    /// pool.
    /// </summary>
    private List<GameObject> gamers = new List<GameObject>();

    public override void open(object arg)
    {
        // A non-null arg is treated as an existing background object, as backToTitleDone passes
        // through pushWindows. If there is none, a new background is loaded and its callback
        // continues the chain.
        if (arg != null)
            windowBG = (GameObject)(arg);

		if(windowBG == null)
        	ui.UIManager.getInstance ().openUI(new string[]{BG_PREFAB}, null, new ui.OnInstantiateOver[]{new OnInstantiateOver(onBgInstantiated)}, anchor);
        else
        {
            // Marks the background as supplied by the caller. destory then leaves it open, and
            // backToTitleDone passes it on to the next window.
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

	/// <summary>
	/// Reached only through Invoke by name from onBgInstantiated, so the panel is requested about
	/// 0.01 seconds after the background exists.
	/// </summary>
	private void openPanel()
    {
        ui.UIManager.getInstance().openUI(new string[] { PANEL_PREFAB }, (OnOpenComplete)onOpenCompleted, new ui.OnInstantiateOver[] { new OnInstantiateOver(onPanelInstantiated) }, anchor);
    }

    /// <summary>
    /// Unbinding comes first, so a server reply that arrives later is not delivered to a destroyed
    /// object. The main camera and both main-menu bars are restored here because onBgInstantiated
    /// paused and hid them.
    /// </summary>
    public override void destory(object arg)
	{
        COTK.ClientNotifier.Instance().Unbind<UITowerLevelManager>(this);
        if (bgmenu != null)
            bgmenu.setBGAtlas(0);
        if (subManager != null)
           subManager.close(null);
        if (battleEfx != null)
           GameObject.Destroy(battleEfx);
        if (HintEfx != null)
           GameObject.Destroy(HintEfx);
        freeData();
        if (panelmenu != null)
            panelmenu.close();
        if (towerBriefMenu != null)
            towerBriefMenu.close(null);

		// Only a background this manager loaded itself is closed; one borrowed through open(arg)
		// is left to its owner.
		if(windowBG != null && !isHasBG)
		{
            UIFullBGMenu menu = windowBG.GetComponent<UIFullBGMenu>() as UIFullBGMenu;
            menu.close();
		}
        model.GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
		UIDataManager.getInstance ().getMainMenu ().setHeadBarVisiable (true);

		GameObject.Destroy (this.gameObject);
	}

    /// <summary>
    /// Works like destory but keeps this object alive and only hides the brief popup. It also
    /// closes the background whether borrowed or not, and leaves the camera and bars as they are.
    /// </summary>
    public override void hide(object arg)
    {
        COTK.ClientNotifier.Instance().Unbind<UITowerLevelManager>(this);
        if (bgmenu != null)
            bgmenu.setBGAtlas(0);
        if (subManager != null)
            subManager.close(null);
        if (battleEfx != null)
            GameObject.Destroy(battleEfx);
        if (HintEfx != null)
            GameObject.Destroy(HintEfx);
        freeData();
        if (panelmenu != null)
            panelmenu.close();

        if (windowBG != null)
        {
            UIFullBGMenu menu = windowBG.GetComponent<UIFullBGMenu>() as UIFullBGMenu;
            menu.close();
            // Clearing windowBG makes reopen take the background path, which re-runs
            // onBgInstantiated and opens the panel again after it.
            windowBG = null;
            isHasBG = false;
        }
        if (towerBriefMenu != null)
            towerBriefMenu.hide(null);
    }

    /// <summary>
    /// If the background is still there only the panel is reloaded. Otherwise the background is
    /// loaded first and its callback opens the panel.
    /// </summary>
    public override void reopen(object arg)
    {
        if(windowBG != null)
            ui.UIManager.getInstance().openUI(new string[] { PANEL_PREFAB }, (OnOpenComplete)onOpenCompleted, new ui.OnInstantiateOver[] { new OnInstantiateOver(onPanelInstantiated) }, anchor);
        else
            ui.UIManager.getInstance().openUI(new string[] { BG_PREFAB }, null, new ui.OnInstantiateOver[] { new OnInstantiateOver(onBgInstantiated) }, anchor);

        if (towerBriefMenu != null)
            towerBriefMenu.reopen(null);
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
        // Waits until both parts are loaded and at least one frame has passed since the panel
        // arrived. For example, a panel instantiated on frame 100 is built on frame 101 or later.
        // frameCount is reset first, so each panel instantiation triggers a single build.
        if (MenuLoaded && BGLoaded && frameCount != -1 && frameCount < Time.frameCount) 
        {
			frameCount = -1;
            initData();
        }
	}

    /// <summary>
    /// Returns every head in gamers to the ComponentCache pool and empties the list. initData calls
    /// this before taking new heads, so rebuilding does not accumulate them.
    /// </summary>
    private void freeData()
    {
        foreach (GameObject go in gamers) {
            ComponentCache.GetInstance().Pool<HeroHeadComponent>(go);
        }
        gamers.Clear();
    }

    /// <summary>
    /// Fills the header from the TowerSource whose TowerID matches the cached one. The hint shows
    /// the name of the first buff skill. The hint label's collider is enabled only when that name
    /// is found, so press and release events only fire when there is something to show.
    /// </summary>
    private void initInfo()
    {
        if (panelmenu != null)
        {
            TowerDifficulty diffi = LocalCache.Gamer.TowerData.Difficulty;
            int towerID = LocalCache.Gamer.TowerData.TowerID;
            TowerSource source = SourceCache<TowerSource>.GetSourceList().ToList().Find(t => t.TowerID == towerID);
            if (source != null)
            {
                UIRefrence fer = panelmenu.ThemeItem.GetComponent<UIRefrence>();
                fer.objs[1].GetComponent<UILabel>().text = source.Name;
                // Theme sprite names follow the tower ID, e.g. TowerID 3 gives "t3".
                fer.objs[0].GetComponent<UISprite>().spriteName = "t" + source.TowerID;

                List<int> skillList = source.BuffList;
                if (skillList.Count > 0)
                {
                    int skillID = skillList[0];
                    SkillSource skillSource = SourceCache<SkillSource>.GetSourceList().ToList().Find(t => t.SkillID == skillID);
                    if (skillSource != null)
                    {
                        panelmenu.setHint(skillSource.Name);
                        panelmenu.HintLabel.collider.enabled = true;
                    }
                    else
                    {
                        panelmenu.setHint(string.Empty);
                        panelmenu.HintLabel.collider.enabled = false;
                    }
                }
                else
                {
                    panelmenu.setHint(string.Empty);
                    panelmenu.HintLabel.collider.enabled = false;
                }
            }
            // Remaining resets are the VIP-level maximum minus today's resets, e.g. 3 - 1 shows
            // "2". No clamping is applied.
            int times = Calculation.Instance().GetMaxTowerResetTimes(LocalCache.Gamer.VIPLevel) - LocalCache.Gamer.TowerData.DailyResetTimes;
            panelmenu.setRemainTimes(times + string.Empty);
        }
    }

    /// <summary>
    /// Builds the grid from BattleGamerList. Children are added when there are fewer than floors
    /// but are never removed. Each shown item gets a pooled hero head, a chest sprite and a 1-based
    /// floor number.
    /// </summary>
    private void initData()
    {
		if (panelmenu != null)
        {
            freeData();
            int count = LocalCache.Gamer.TowerData.BattleGamerList.Count; 
            int childCont = panelmenu.gridRoot.gameObject.transform.childCount;
            if (count > childCont)
            {
                int needItemNum = count - childCont;
                for (int i = 0; i < needItemNum; i++)
                    NGUITools.AddChild(panelmenu.gridRoot.gameObject, panelmenu.listItem);
            }
            // Hides the chest ring before the loop, so it only reappears when the loop finds a
            // claimable chest.
            showTowerBoxHint(null, false);
            for (int i = 0; i < count; i++)
            {
                Transform item = panelmenu.gridRoot.gameObject.transform.GetChild(i);
                UIRefrence fer = item.GetComponent<UIRefrence>();
                BattleGamer gamer = LocalCache.Gamer.TowerData.BattleGamerList[i];
                // The leader hero is preferred, then the first hero. A floor with an empty hero
                // list gets no head and its item is not updated.
                BattleHeroInfo infor = gamer.HeroInfoList.Find(h => h.IsLeader);
                if (infor == null && gamer.HeroInfoList.Count > 0)
                    infor = gamer.HeroInfoList[0];
                if (infor != null)
                {
                    HeroContainer card = HeroUtils.convertToHeroContainer(infor.MobID);
                    card.mobID = infor.MobID;
                    HeroHeadComponent comp = ComponentCache.GetInstance().Take<HeroHeadComponent>(fer.objs[1], string.Empty);
                    comp.transform.localPosition = Vector3.zero;
                    comp.transform.localScale = Vector3.one;
                    comp.collider.enabled = false;
                    comp.setHeadWithArgs(card);

                    // Chest sprite names are chosen by floor index and clamped to the last entry.
                    // For example, with 5 names, index 7 uses entry 4.
                    string boxStr = "0";
                    if (i < MenuData.towerBoxName.Length)
                        boxStr = MenuData.towerBoxName[i];
                    else
                        boxStr = MenuData.towerBoxName[MenuData.towerBoxName.Length - 1];

                    // Floors below CurrentFloor are done and their heads are grey and unclickable.
                    // Only the one at CurrentRewardFloor shows a closed, pulsing, clickable chest
                    // with the ring effect. The others show the "open" sprite in grey.
                    if (LocalCache.Gamer.TowerData.CurrentFloor > i)
                    {
                        fer.objs[1].collider.enabled = false;

                        item.gameObject.SetActive(true);
                        comp.setGrey(true);
                        if (i == LocalCache.Gamer.TowerData.CurrentRewardFloor)
                        {
                            fer.objs[0].GetComponent<UISprite>().spriteName = boxStr;
                            fer.objs[0].GetComponent<TweenScale>().enabled = true;
                            NGUItools.SpriteChangeToColor(fer.objs[0], Color.white, false);
                            fer.objs[0].collider.enabled = true;
                            showTowerBoxHint(fer.objs[0], true);
                        }
                        else
                        {
                            fer.objs[0].GetComponent<UISprite>().spriteName = boxStr + "open";
                            fer.objs[0].GetComponent<TweenScale>().enabled = false;
                            NGUItools.SpriteChangeToGrey(fer.objs[0], false);
                            fer.objs[0].collider.enabled = false;
                        }
                    }
                    else if (LocalCache.Gamer.TowerData.CurrentFloor == i)
                    {
                        fer.objs[0].GetComponent<UISprite>().spriteName = boxStr;
                        fer.objs[0].GetComponent<TweenScale>().enabled = false;
                        NGUItools.SpriteChangeToColor(fer.objs[0], Color.white, false);
                        fer.objs[0].collider.enabled = false;

                        item.gameObject.SetActive(true);
                        if (LocalCache.Gamer.TowerData.CurrentFloor == LocalCache.Gamer.TowerData.CurrentRewardFloor)
                        {
                            fer.objs[1].collider.enabled = true;
                            comp.setGrey(false);
                            showTowerProgressHint(fer.objs[1], true);
                        }
                        else
                        {
                            fer.objs[1].collider.enabled = false;
                            comp.setGrey(true);
                            NGUItools.SpriteChangeToColor(comp.gameObject, Color.gray ,true);
                        }
                    }
					else if (i <= LocalCache.Gamer.TowerData.CurrentFloor + 2)
					{
                        fer.objs[0].GetComponent<UISprite>().spriteName = boxStr;
                        fer.objs[0].GetComponent<TweenScale>().enabled = false;
                        NGUItools.SpriteChangeToColor(fer.objs[0], Color.white, false);
                        fer.objs[0].collider.enabled = false;

                        fer.objs[1].collider.enabled = false;
                        comp.setGrey(true);
                        NGUItools.SpriteChangeToColor(comp.gameObject, Color.gray, true);

                        item.gameObject.SetActive(true);
                    }
                    else
                    {
					    item.gameObject.SetActive(false);
                    }
					fer.objs [2].GetComponent<UILabel> ().text = (i + 1) + string.Empty;
                    gamers.Add(comp.gameObject);
                }
            }
			panelmenu.gridRoot.Reposition ();
			// Centers on the reward floor rounded down to a multiple of 3, e.g. 7 gives 6. If that
			// reaches past the list, it steps back a group: with 6 floors, 6 becomes 3. onFinished
			// is set afterwards, so refreshData runs when a centering ends.
			int centerIndex = (LocalCache.Gamer.TowerData.CurrentRewardFloor / 3) * 3;
            if (centerIndex >= count)
                centerIndex -= 3;
			panelmenu.centerRoot.CenterObjectByIndex (centerIndex);
			panelmenu.centerRoot.onFinished = refreshData;
        }
    }

    /// <summary>
    /// Keeps the centered item in range after each centering. Past the current floor it snaps back
    /// to CurrentFloor; past count - 3 it snaps to count - 3. For example, with 9 floors and
    /// CurrentFloor 8, an index of 7 becomes 6.
    /// </summary>
    private void refreshData()
    {
        if (panelmenu != null)
        {
            int centerIndex = panelmenu.centerRoot.getCenterIndex();
            int count = LocalCache.Gamer.TowerData.BattleGamerList.Count; 
            if (centerIndex > LocalCache.Gamer.TowerData.CurrentFloor)
                panelmenu.centerRoot.CenterObjectByIndex(LocalCache.Gamer.TowerData.CurrentFloor);
            else if (centerIndex > count - 3)
                panelmenu.centerRoot.CenterObjectByIndex(count - 3);
        }
    }

    /// <summary>
    /// The effect is loaded from Resources the first time only, then reused by reparenting it under
    /// the given item at zero offset and unit scale. A false flag only deactivates it.
    /// </summary>
    private void showTowerProgressHint(GameObject parent, bool isShow)
    {
        if (isShow)
        {
            if (battleEfx == null)
                battleEfx = Instantiate(Resources.Load("FX/ui-TowerDao")) as GameObject;
            battleEfx.SetActive(true);
            battleEfx.transform.parent = parent.transform;
            battleEfx.transform.localPosition = Vector3.zero;
            battleEfx.transform.localScale = Vector3.one;
        }
        else if (battleEfx != null)
            battleEfx.SetActive(false);
    }

    /// <summary>
    /// Same lazy create-and-reuse pattern as showTowerProgressHint, for the ring marking a
    /// claimable chest.
    /// </summary>
    private void showTowerBoxHint(GameObject parent, bool isShow)
    {
        if (isShow)
        {
            if (HintEfx == null)
                HintEfx = Instantiate(Resources.Load("prefabs/TowerHintRing")) as GameObject;
            HintEfx.SetActive(true);
            HintEfx.transform.parent = parent.transform;
            HintEfx.transform.localPosition = Vector3.zero;
            HintEfx.transform.localScale = Vector3.one;
        }
        else if (HintEfx != null)
            HintEfx.SetActive(false);
    }

    private void clearData()
    {
    }

	private void onOpenCompleted(GameObject go)
	{
	}

	/// <summary>
	/// Registers all panel callbacks and records the arrival frame for Update. The header is filled
	/// at once, while the grid build waits for a later frame.
	/// </summary>
	private void onPanelInstantiated(GameObject window)
	{
		windowPanel = window;
		if (windowPanel != null) 
		{
			panelmenu = windowPanel.GetComponent<UITowerLevelMenu>() as UITowerLevelMenu;
            panelmenu.registBoxClick(onBoxClick);
            panelmenu.registResetClick(onResetClick);
            panelmenu.registShopClick(onShopClick);
            panelmenu.registCloseClick(close);
            panelmenu.registLevelClick(onLevelClick);
            panelmenu.registRuleClick(onRuleClick);
            panelmenu.registHintPressClick(onHintPress);
            panelmenu.registHintReleaseClick(onHintRelease);

			MenuLoaded = true;
			needRefresh = true;
			frameCount = Time.frameCount;
            initInfo();
        }
	}

	/// <summary>
	/// The parameter shares the field's name, so the field is set through this. The camera pause
	/// and hidden bars set here are undone in destory.
	/// </summary>
	private void onBgInstantiated(GameObject windowBG)
	{
        this.windowBG = windowBG;
		if (this.windowBG != null) 
		{
			UIRefrence fer = this.windowBG.GetComponent<UIRefrence>() as UIRefrence;
			
			BGLoaded = true;
			bgmenu = this.windowBG.GetComponent<UIFullBGMenu>() as UIFullBGMenu;
            base.Invoke("openPanel", 0.01f);
            model.GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
		}
	}

    private void onShopClick(object arg)
    {
        UIDataManager.getInstance().getMainMenu().onEnterTowerShop(null);
    }

    /// <summary>
    /// Passed to the brief popup in onLevelClick. Binding before sending lets enterTowerNattle
    /// receive the TowerBattleEnter reply.
    /// </summary>
    private void onEnterClick(object arg)
    {
        COTK.ClientNotifier.Instance().Bind<UITowerLevelManager>(this);
        WaitingManager.getInstance().StartConnecting();
        DataSender.EnterTowerBattle(LocalCache.Gamer.CurrentFormationID);
    }

    /// <summary>
    /// Binding before sending lets openTowerChest receive the TowerOpenChest reply.
    /// </summary>
    private void onBoxClick(object arg)
    {
        WaitingManager.getInstance().StartConnecting();
        COTK.ClientNotifier.Instance().Bind<UITowerLevelManager>(this);
        COTK.Controllers.DataSender.OpenTowerChest();
    }

    /// <summary>
    /// The event carries the item list at index 0 and the value list at index 1. Items are copied
    /// into ItemReward entries. The popup arguments are values, rewards, null and 0, in that order.
    /// initData then rebuilds the grid from the cached tower data.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.TowerOpenChest)]
    public void openTowerChest(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind<UITowerLevelManager>(this);
        WaitingManager.getInstance().StopConnecting();
        List<GameValue> valueList = (List<GameValue>)evt.getArgs()[1];
        List<Item> itemList = (List<Item>)evt.getArgs()[0];

        List<ItemReward> rewardList = new List<ItemReward>();
        foreach (Item itemInfo in itemList) {
            ItemReward reward = new ItemReward();
            reward.ItemID = itemInfo.ItemID;
            reward.Number = itemInfo.Number;
            rewardList.Add(reward);
        }
        List<object> args = new List<object>();
        args.Add(valueList);
        args.Add(rewardList);
        args.Add(null);
        args.Add(0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", args, true, false);
        initData();
    }

    /// <summary>
    /// When CurrentRewardFloor is before the last floor, the player must confirm first, and
    /// backToTitle runs as the dialog callback. Otherwise the reset goes ahead directly.
    /// </summary>
    private void onResetClick(object arg)
    {
        if (LocalCache.Gamer.TowerData.CurrentRewardFloor < LocalCache.Gamer.TowerData.BattleGamerList.Count - 1)
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_TOWERNOTFINISH, TxtConstants.TXT_YES, TxtConstants.TXT_NO, backToTitle);
        }
        else
            backToTitle(null);
    }

    /// <summary>
    /// Stops with a tip when no resets remain, using the same remaining-count formula as initInfo.
    /// Only then is the reset request sent.
    /// </summary>
    private void backToTitle(object[] args)
    {
        int times = Calculation.Instance().GetMaxTowerResetTimes(LocalCache.Gamer.VIPLevel) - LocalCache.Gamer.TowerData.DailyResetTimes;
        if (times <= 0)
        {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_NOTENOUGHTOWERTIMES);
            return;
        }
        COTK.ClientNotifier.Instance().Bind<UITowerLevelManager>(this);
        WaitingManager.getInstance().StartConnecting();
        DataSender.ResetTower();
    }

    /// <summary>
    /// After a reset this window closes and the difficulty window opens. A borrowed background is
    /// handed on so it is reused rather than reloaded.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.TowerReset)]
    public void backToTitleDone(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind<UITowerLevelManager>(this);
        WaitingManager.getInstance().StopConnecting();
        closeOnly(null);
        if (isHasBG)
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerDifficultControl", windowBG);
        else
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerDifficultControl");
    }

    /// <summary>
    /// Opens the brief popup for CurrentFloor with onEnterClick as its enter callback. The popup is
    /// kept so that hide, reopen and destory can forward to it.
    /// </summary>
    private void onLevelClick(object arg)
    {
        int floor = LocalCache.Gamer.TowerData.CurrentFloor;
        List<object> args = new List<object>();
        args.Add(floor);
        OnEvent enter = new OnEvent(onEnterClick);
        args.Add(enter);

        towerBriefMenu = (PopTowerBriefManager)(MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopTowerBriefControl", args, false, false));
    }

    private void onRuleClick(object arg)
    {
    }

    /// <summary>
    /// Opens the skill info only if none is open yet, using the text before the first '|' in the
    /// skill description. It also rewrites the theme label with the tower name.
    /// </summary>
    private void onHintPress(object arg)
    {
        if (subManager == null)
        {
            int towerID = LocalCache.Gamer.TowerData.TowerID;
            TowerSource source = SourceCache<TowerSource>.GetSourceList().ToList().Find(t => t.TowerID == towerID);
            if (source != null)
            {
                UIRefrence fer = panelmenu.ThemeItem.GetComponent<UIRefrence>();
                fer.objs[1].GetComponent<UILabel>().text = source.Name;
                List<int> skillList = source.BuffList;
                if (skillList.Count > 0)
                {
                    int skillID = skillList[0];
                    SkillSource skillSource = SourceCache<SkillSource>.GetSourceList().ToList().Find(t => t.SkillID == skillID);
                    if (skillSource != null)
                    {
                        string[] skillHints = skillSource.Description.Split(new char[] { '|' });
                        subManager = UIDataManager.getInstance().getMainMenu().openSubInfo(skillSource.Name, skillHints[0], panelmenu.HintLabel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes and forgets the info window, so the next press can open a fresh one.
    /// </summary>
    private void onHintRelease(object arg)
    {
        if (subManager != null)
        {
            subManager.close(null);
            subManager = null;
        }
    }

    /// <summary>
    /// Records a Tower redirection through setLastPos before loading the arena scene.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.TowerBattleEnter)]
    public void enterTowerNattle(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind<UITowerLevelManager>(this);
        WaitingManager.getInstance().StopConnecting();
        Redirection direction = new Redirection();
        direction.Type = RedirectionType.Tower;
        UIDataManager.getInstance().setLastPos(direction);
        SceneManager.getInstence().loadScene(SceneType.ARENA);
    }
}
