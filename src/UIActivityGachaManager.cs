/*
 * Runs a time-limited activity gacha screen. It first gets a full-screen background, either
 * reusing one passed to open or instantiating one, then loads the menu prefab and spawns a
 * featured hero model. It keeps the single-draw free timer, the ten-draw price, the reward chest
 * and the activity-window panels in step with cached server data. Server replies arrive through
 * the Observer-tagged methods, which receive events only between the Bind in open and the Unbind
 * in destory. A draw runs through resource and hero-room checks, a short debounce and DataSender.
 * Its GachaBuy reply opens a hero-get popup, whose show callback plays the draw animation.
 * AnnouncementData just pairs an announcement with a DateTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using model;
using utils;
using ui;
using model.hero;
using view.ui;
using view;
using CYMEZO.Game;
using modelFactory;
using CYMEZO.UIData;
using COTK;
using COTK.IntroImpl;
using COTK.Controllers;
using COTK.Views;

/// <summary>
/// anchor and isHasBG are used here but not declared, so they come from NUIManager. The lifecycle
/// runs through the open, reopen, hide, close and destory overrides.
/// </summary>
public class UIActivityGachaManager : NUIManager
{
    protected const string UI_PREFAB = "UIActivityGachaMenu";
    protected const string BG_PREFAB = "UIFullBG";
    protected const string UI_GACHAANIMPREFAB = "GUI/GachaShowUI/gachaShowUI";
    protected const string UI_ANIMNAME = "choujiang";
    /// <summary>
    /// Layer given to the hero container and passed to the hero factory, so the model renders with
    /// the UI.
    /// </summary>
    protected const int UI_LAYER = 10;

    protected GameObject window;
    protected GameObject windowBG;
    protected UIActivityGachaMenu menu;
    protected bool needInit = false;

    private List<Gacha> gachaPool;

    /// <summary>
    /// Set from the single-draw Gacha's NextFreeTime in initData and compared with server time.
    /// Until then it keeps the default DateTime value, which server time is never before.
    /// </summary>
    private DateTime FreeTime;
    private DateTime NowTime;
    /// <summary>
    /// open clears this before the background arrives, so onBgInstantiated always goes on to open
    /// the menu prefab.
    /// </summary>
    private bool needQuery = true;
    /// <summary>
    /// Time.time of the last UpdateFreeTime call, used to throttle it to once per second.
    /// </summary>
    private float lastTime;

    /// <summary>
    /// Set once the menu prefab exists, even while a list query is still pending. It gates the
    /// per-second timer in Update.
    /// </summary>
    private bool MenuLoaded = false;
    protected PopHeroGetManager popHeroGetMgr;

    /// <summary>
    /// GachaID values looked up in gachaPool for the single draw and the ten draw.
    /// </summary>
    static readonly int GACHA_ACTIVITY_GEM = 9;
    static readonly int GACHA_ACTIVITY_GEMTEN = 10;
    /// <summary>
    /// Resting local position of the hero container; hide moves it to y 3000 and reopen puts it
    /// back here.
    /// </summary>
    protected static readonly Vector3 HERO_TARGET_POS = new Vector3(-0.6f, -0.7f, 2);

    private GameObject gachaShowUI;
    /// <summary>
    /// The draw handler last pressed. The hero-get popup and the show screen's "more" action call
    /// it to repeat the same kind of draw.
    /// </summary>
    private OnEvent buttonDoGacha;
    /// <summary>
    /// Time.time of the last draw request actually sent, used by doGacha's debounce.
    /// </summary>
    private float lockGachaTime = 0f;

    protected GameObject heroPos;
    /// <summary>
    /// Stays false until the hero model finishes loading, and close returns early while it is
    /// false, including before any hero is created.
    /// </summary>
    private bool initHeroDone;

    /// <summary>
    /// arg, if given, is a List&lt;object&gt; whose first element may be an existing background.
    /// Reusing it sets isHasBG, so destory resets that background but does not close it.
    /// </summary>
    public override void open(object arg)
    {
        if (arg != null)
        {
            List<object> listArg = (List<object>)arg;
            if(listArg[0] != null)
                windowBG = (GameObject)listArg[0];
        }
        ClientNotifier.Instance().Bind<UIActivityGachaManager>(this);
        needQuery = false;
        // Holds a reference to the cached list; OnQueryOver reassigns it after a refresh.
        gachaPool = LocalCache.Gamer.GachaList;

        if (windowBG == null)
        {
            string[] path = new string[1];
            path[0] = BG_PREFAB;
            OnInstantiateOver[] overList = new OnInstantiateOver[1];
            overList[0] = onBgInstantiated;
            UIManager.getInstance().openUI(path, onOpenCompleted, overList, anchor);
        }
        else
        {
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

    public override void close(object arg)
    {
        if (!initHeroDone)
            return;
        base.close(arg);
    }

    #region ClientNotify Callback

    /// <summary>
    /// Reply to the QueryGachaList sent by onInstantiated or OnGachaBuy. It finishes the setup that
    /// was waiting on the list.
    /// </summary>
    [Observer(NotifyType.GachaQuery)]
    public void OnQueryOver(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        gachaPool = LocalCache.Gamer.GachaList;
        initMenu();
        initData();
    }
    #endregion ClientNotify Callback

    /// <summary>
    /// Reached through Invoke by its name string in onBgInstantiated, so renaming it breaks that
    /// call.
    /// </summary>
    private void openMain()
    {
        string[] path = new string[1];
        path[0] = UI_PREFAB;
        OnInstantiateOver[] overList = new OnInstantiateOver[1];
        overList[0] = onInstantiated;
        UIManager.getInstance().openUI(path, onOpenCompleted, overList, anchor);
    }

    /// <summary>
    /// Undoes hide: it hides the main menu bars again, sets background atlas 3 and moves the hero,
    /// the window and the popup back on screen.
    /// </summary>
    public override void reopen(object arg)
    {
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        if (windowBG != null)
        {
            UIFullBGMenu uibg = windowBG.GetComponent<UIFullBGMenu>();
            uibg.setBGAtlas(3);
        }
        if (heroPos != null)
            heroPos.transform.localPosition = HERO_TARGET_POS;
        if (window != null)
        {
            window.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (popHeroGetMgr != null)
        {
            popHeroGetMgr.reopen(null);
        }
    }

    /// <summary>
    /// Teardown undoes what open did: it unbinds events, removes the hero and menu, resets the
    /// background atlas, restores the camera paused in onBgInstantiated and shows the main menu
    /// bars again.
    /// </summary>
    public override void destory(object arg)
    {
        ClientNotifier.Instance().Unbind<UIActivityGachaManager>(this);
        if (heroPos != null)
            Destroy(heroPos);
        if (menu != null)
            menu.close();
        if (popHeroGetMgr != null)
        {
            popHeroGetMgr.close(null);
        }
        if (windowBG != null)
        {
            UIFullBGMenu uibg = windowBG.GetComponent<UIFullBGMenu>();
            uibg.setBGAtlas(0);
        }
        // Closes the background only when this manager created it; a background handed in through
        // open is left open.
        if (!isHasBG && windowBG != null)
        {
            UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
            bg.close();
        }
        GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides by moving objects to y 3000 rather than deactivating them, so reopen only has to
    /// restore positions.
    /// </summary>
    public override void hide(object arg)
    {
        if (heroPos != null)
            heroPos.transform.localPosition = new Vector3(0, 3000, 0);
        if (window != null)
            window.transform.localPosition = new Vector3(0, 3000, 0);
        if (popHeroGetMgr != null)
        {
            popHeroGetMgr.hide(null);
        }
        if (windowBG != null)
        {
            UIFullBGMenu uibg = windowBG.GetComponent<UIFullBGMenu>();
            uibg.setBGAtlas(0);
        }
    }

    void Start()
    {
    }

    protected void onOpenCompleted(GameObject window)
    {
    }

    /// <summary>
    /// Wires the menu's five button callbacks before deciding whether the cached gacha list is
    /// usable.
    /// </summary>
    protected void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<UIActivityGachaMenu>();
            menu.registGachaGemClick(onGachaGemClick);
            menu.registGachaGemTenClick(onGachaChainClick);
            menu.registGachaBoxClick(onGachaBoxClick);
            menu.registCloseClick(close);
            menu.registRankClick(onRankClick);
            // If the single-draw entry is missing, the list is queried and OnQueryOver completes
            // initMenu and initData later.
            Gacha gacha = gachaPool.Find(g => g.GachaID == GACHA_ACTIVITY_GEM);
            if (gacha == null)
            {
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryGachaList();
            }
            else
            {
                initMenu();
                initData();
            }

            // Set even while waiting. Update then calls UpdateFreeTime every second; with FreeTime
            // at its default that goes to initData, which returns early until the entry is cached.
            MenuLoaded = true;
        }
    }

    /// <summary>
    /// The background callback pauses the main camera, hides the main menu bars, selects background
    /// atlas 3 and then schedules the menu prefab.
    /// </summary>
    protected void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence fRefrence = this.windowBG.GetComponent<UIRefrence>();
            GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            UIFullBGMenu bg = this.windowBG.GetComponent<UIFullBGMenu>();
            bg.setBGAtlas(3);
            // Zero-delay Invoke runs openMain after this callback returns instead of inside it.
            if (!needQuery)
                Invoke("openMain", 0f);

        }
    }

    void Update()
    {
        if (MenuLoaded && gachaPool != null)
        {
            if (Time.time - lastTime >= 1)
            {
                UpdateFreeTime();
                lastTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Before FreeTime it redraws the countdown. A FreeTime 90 seconds after server time gives a 1
    /// minute 30 second span, which is formatted ahead of the next-free text. Once reached, it
    /// calls initData every second to show the free state.
    /// </summary>
    void UpdateFreeTime()
    {

        NowTime = LocalCache.Server.ServerTime;
        TimeSpan span = new TimeSpan(0);
        if (LocalCache.Server.ServerTime.CompareTo(FreeTime) < 0)
        {
            span = FreeTime - NowTime;
            menu.labelGemOnceTip.text = TimeSpanHelpers.FormatHHDDSS(span) + TxtConstants.TXT_NEXTFREE;
        }
        else
        {
            initData();

        }
    }

    /// <summary>
    /// The heroPos null check makes hero creation happen once, so the repeated calls from
    /// OnQueryOver and onGamerGainVipExp add no second model.
    /// </summary>
    protected void initMenu()
    {
        if (menu != null && heroPos == null)
        {
            heroPos = new GameObject();
            heroPos.layer = UI_LAYER;
            UIPanel panel = heroPos.AddComponent<UIPanel>();
            panel.depth = 5;
            heroPos.transform.localPosition = HERO_TARGET_POS;

            NMainUnitFactory f = new NMainUnitFactory();
            // Hero ID 1 is used unless the limited activity has VarTable entries. In that case the
            // first entry is parsed with Int32.Parse, which throws on non-numeric text.
            int heroID = 1;
            int SP_ACTIVITY_ID = GamerHelper.getSPLimitGachaID();

            SpecialActivity sa = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == SP_ACTIVITY_ID);
            if(sa != null && sa.VarTable.Count > 0) {
                heroID = Int32.Parse(sa.VarTable[0]);
            }
            HeroContainer cn = HeroUtils.convertToHeroContainer(heroID, 0, 0, null);
            // The model loads asynchronously. onLoadHeroFinish is its completion callback and
            // returns the loaded object.
            Transform heroTransform = f.createHero(cn, heroPos.transform, UI_LAYER, 2.3f, true, 0, true, onLoadHeroFinish, BattleUnitState.IDLE, false, 5,
                10, false, false, 3000);
            UIHeroDetail detail = heroTransform.GetComponentInChildren<UIHeroDetail>();
            // Scales the hero's UI root to 80 percent on each axis, then moves it. Its level
            // display is hidden and frame clicks are turned off.
            detail.uiRoot.transform.localScale = new Vector3(detail.uiRoot.transform.localScale.x * 0.8f, detail.uiRoot.transform.localScale.y * 0.8f, detail.uiRoot.transform.localScale.z * 0.8f);
            detail.uiRoot.transform.localPosition = new Vector3(0.03f, 0.57f, 0f);
            detail.level.gameObject.SetActive(false);
            detail.AllowFrameClick(false);
            WaitingManager.getInstance().UIWaiting(false);
            // Blocks close until onLoadHeroFinish runs.
            initHeroDone = false;
        }
    }

    /// <summary>
    /// Reparents the loaded model's parent under heroPos and resets it to zero position and unit
    /// scale. It is turned 165 degrees around the Y axis.
    /// </summary>
    private void onLoadHeroFinish(GameObject obj)
    {
        WaitingManager.getInstance().StopUIWaiting();
        initHeroDone = true;
        if (obj != null)
        {
            obj.transform.parent.parent = heroPos.transform;
            obj.transform.parent.localPosition = Vector3.zero;
            obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0, 1, 0));
            obj.transform.parent.localScale = Vector3.one;
        }
    }

    private void onRankClick(object arg)
    {
        UIDataManager.getInstance().getMainMenu().OnLimitGachaRankClick(null);
    }

    /// <summary>
    /// Prompt shown when wine, the one cost type checked here directly, is short.
    /// </summary>
    void showNotEnoughResource()
    {
        MessageBoxManager.getInstance().Choose(TxtConstants.TXT_NOT_ENGOUGH_RESOURCE,
            LanguageCache.Get("TXT_NOT_ENOUGH_WINE"), TxtConstants.TXT_YES, TxtConstants.TXT_NO,
            null, null, null, 1);
    }
    /// <summary>
    /// Checks the cost of one draw, GetCost(gacha, 1), against the player's value of the gacha's
    /// CostType. Wine is compared here; every other type, or a type with no value entry, goes to
    /// the main menu's check. For example, a value of 300 and a cost of 280 passes and logs a spend
    /// of 280 leaving 20.
    /// </summary>
    void GachaClickApply(Gacha gacha)
    {
        GameValue gv = LocalCache.Gamer.ValueList.Find(p => p.Type == gacha.Data.CostType);
        int beforeValue = 0;
        if (gv != null)
        {
            beforeValue = gv.Value;
            if (gv.Type == GameValueType.Wine)
            {
                if (beforeValue < GachaHelper.GetCost(gacha, 1))
                {
                    showNotEnoughResource();
                    return;
                }
            }
            else
            {
                if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(GachaHelper.GetCost(gacha, 1), gv.Type, true))
                {
                    return;
                }
            }
        }
        else
        {
            if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(GachaHelper.GetCost(gacha, 1), gacha.Data.CostType, true))
            {
                return;
            }
        }

        // Hero room is checked again here although both click handlers have already checked it.
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }
        StatisticTools.CostVirtualCurrency(
            "Gacha" + gacha.Data.CostType.ToString() + GachaHelper.GetCost(gacha, 1).ToString(),
            GachaHelper.GetCost(gacha, 1), beforeValue - GachaHelper.GetCost(gacha, 1), gacha.Data.CostType);
        doGacha(gacha);
    }

    /// <summary>
    /// Ten-draw button. It always goes through the paid path in GachaClickApply.
    /// </summary>
    void onGachaChainClick(object arg)
    {
        Gacha gacha = gachaPool.Find(g => g.GachaID == GACHA_ACTIVITY_GEMTEN);
        // Recorded before the checks, so a later repeat uses this button even if this attempt
        // stops.
        buttonDoGacha = onGachaChainClick;
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }
        GachaClickApply(gacha);
    }
        
    /// <summary>
    /// Single-draw button. Once server time reaches FreeTime it draws with no cost check; before
    /// that it takes the paid path.
    /// </summary>
    void onGachaGemClick(object arg)
    {
        Gacha gacha = gachaPool.Find(g => g.GachaID == GACHA_ACTIVITY_GEM);
        buttonDoGacha = onGachaGemClick;
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }
        if (LocalCache.Server.ServerTime.CompareTo(FreeTime) >= 0)
        {
            doGacha(gacha);
        }
        else
        {
            GachaClickApply(gacha);
        }
    }

    /// <summary>
    /// Callback taken from showGacha's second argument and run after the animation UI closes.
    /// </summary>
    private Action onGachaShowOver;

    /// <summary>
    /// Removes the animation panel pushed in showGacha from the pop-window stack, then notifies the
    /// intro system.
    /// </summary>
    private void OnShowClosed()
    {
        ui.UIPopManager.getInstence().popWindows(gachaShowUI.GetComponent<UIPanel>());
        GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_GACHASHOWOVER);
        if(onGachaShowOver != null)
            onGachaShowOver();
    }
    
    /// <summary>
    /// Brings the background to the origin, keeping its z, and moves the animation off screen. It
    /// then pushes the hero info window with the hero, the background, onCloseDetail and true.
    /// </summary>
    private void OnHeroDetail(object arg)
    {
        if(arg == null)
            return;

        if (windowBG != null)
            windowBG.transform.localPosition = new Vector3(0, 0, windowBG.transform.localPosition.z);
        if(gachaShowUI != null)
            gachaShowUI.transform.localPosition = new Vector3(0, 3000, 0);
        HeroContainer hero = (HeroContainer)arg;
        List<object> args = new List<object>();
        args.Add(hero);
        args.Add(windowBG);
        args.Add(new OnEvent(onCloseDetail));
        args.Add(true);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", args);
    }

    /// <summary>
    /// Reverses OnHeroDetail: the background and menu go off screen and the animation returns to
    /// the origin.
    /// </summary>
    private void onCloseDetail(object arg)
    {
        if (windowBG != null)
            windowBG.transform.localPosition = new Vector3(0, 3000, windowBG.transform.localPosition.z);
        if (window != null)
            window.transform.localPosition = new Vector3(0, 3000, 0);
        if (gachaShowUI != null)
            gachaShowUI.transform.localPosition = new Vector3(0, 0, 0);
    }

    private void OnHeroMore(object arg)
    {
        if(buttonDoGacha != null)
            buttonDoGacha(null);
    }

    /// <summary>
    /// For the group 1 reward of the limited activity, it requests the reward when claimable.
    /// Otherwise it only shows a preview of that reward's contents.
    /// </summary>
    private void onGachaBoxClick(object arg)
    {
        int SP_ACTIVITY_ID = GamerHelper.getSPLimitGachaID();
        SpecialActivity sa = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == SP_ACTIVITY_ID);
        if (sa == null)
            return;
        SpecialActivityGroup sag = sa.Data.GroupList.Find(g => g.Group == 1);
        if (sag != null)
        {
            int rewardID = sag.RewardID;
            if (GamerHelper.checkRewardCanGet(rewardID))
            {
                WaitingManager.getInstance().StartConnecting();
                DataSender.GetSpecialActivityReward(sa.SpecialActivityID, 1);

            }
            else
            {
                RewardSource rs = DrasaNia.Framework.SourceCache<RewardSource>.GetSource(rewardID);
                List<object> args = new List<object>();
                args.Add(rs.RewardValueList);
                args.Add(rs.RewardItemRewardList);
                args.Add(null);
                args.Add(0);
                args.Add(TxtConstants.TXT_HINTREWARD);
                MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", args, true, false);
            }
        }
    }
    /// <summary>
    /// The first event argument is the reward ID. It shows that reward's popup and then redraws the
    /// chest in its new state.
    /// </summary>
    [Observer(NotifyType.RewardRemoveDone)]
    public void refreshReward(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        int id = (int)evt.getArgs()[0];
        RewardSource rs = DrasaNia.Framework.SourceCache<RewardSource>.GetSource(id);
        List<object> args = new List<object>();
        args.Add(rs.RewardValueList);
        args.Add(rs.RewardItemRewardList);
        args.Add(null);
        args.Add(0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", args, true, false);
        initGachaBox();
    }

    /// <summary>
    /// Rebuilds the labels from cached data. It fills prices and the free state, then the chest,
    /// the score hint and the active dates, and finally picks which root panel to show.
    /// </summary>
    private void initData()
    {
        if (menu != null)
        {
            //gem once
            if (gachaPool != null)
            {
                NowTime = LocalCache.Server.ServerTime;
                Gacha gachaGemOnce = gachaPool.Find(g => g.GachaID == GACHA_ACTIVITY_GEM);
                // Without the single-draw entry nothing is filled in; the list query's
                // OnQueryOver calls this again once the entry is cached.
                if (gachaGemOnce == null)
                    return;
                FreeTime = gachaGemOnce.NextFreeTime;
                int price;
                TimeSpan span = new TimeSpan(0);

                if (LocalCache.Server.ServerTime.CompareTo(FreeTime) < 0)
                {
                    span = FreeTime - NowTime;
                    menu.labelGemOnceTip.text = TimeSpanHelpers.FormatHHDDSS(span) + TxtConstants.TXT_NEXTFREE;
                    price = 1;

                    menu.gemOnceIcon.SetActive(true);
                    menu.labelGemOnce.text = GachaHelper.GetCost(gachaGemOnce, 1) + "";
                }
                else
                {
                    menu.labelGemOnceTip.text = TxtConstants.TXT_FREEGACHATIP;
                    menu.labelGemOnce.text = TxtConstants.TXT_FREETOGACHA;
                    menu.gemOnceIcon.SetActive(false);
                }

                Gacha gachaGemTen = gachaPool.Find(g => g.GachaID == GACHA_ACTIVITY_GEMTEN);

                // The ten draw has no free state, so its gem icon and price are always shown.
                menu.gemTenIcon.SetActive(true);
                menu.labelGemTen.text = GachaHelper.GetCost(gachaGemTen, 1) + "";
            }

            initGachaBox();

            int SP_ACTIVITY_ID = GamerHelper.getSPLimitGachaID();

            SpecialActivity sa = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == SP_ACTIVITY_ID);
            if (sa != null)
            {

                Objective ob = sa.Data.ObjectiveList.Find(o => o.Group == 1);
                int limitGachaScore = GamerHelper.getLimitGachaSPActivityScore();
                // Shows the activity score against the MaxStatus of the group 1 objective.
                menu.setRewardHint(limitGachaScore, ob.MaxStatus);

                string startStr = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(sa));
                string endStr = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(sa));
                menu.setActiveTime(startStr + "-" + endStr);
            }
            else
            {
                menu.setActiveTime(String.Empty);
                menu.setRewardHint(0, 0);
            }

            // Draw controls show only when server time lies within the activity's start and end,
            // both inclusive. With no activity, or outside that range, the hint root shows
            // instead.
            if (sa != null && LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(sa)) <= 0
                && LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(sa)) >= 0)
            {
                menu.rootHint.SetActive(false);
                menu.rootGacha.SetActive(true);
            }
            else
            {
                menu.rootHint.SetActive(true);
                menu.rootGacha.SetActive(false);
            }



        }
    }

    /// <summary>
    /// Sets the chest to one of three looks. A claimable reward gets an animated, clickable closed
    /// chest. A claimed one gets a grey, unclickable open chest. Anything else gets a still,
    /// clickable closed chest.
    /// </summary>
    private void initGachaBox()
    {
        if (menu != null)
        {
            int SP_ACTIVITY_ID = GamerHelper.getSPLimitGachaID();
            SpecialActivity sa = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == SP_ACTIVITY_ID);
            if (sa == null)
                return;
            SpecialActivityGroup sag = sa.Data.GroupList.Find(g => g.Group == 1);
            if (sag != null)
            {
                int rewardID = sag.RewardID;
                if (GamerHelper.checkRewardCanGet(rewardID))
                {
                    menu.BtnGachaBox.GetComponent<UISprite>().spriteName = "baoxiang";
                    menu.BtnGachaBox.GetComponent<TweenScale>().enabled = true;
                    NGUItools.SpriteChangeToColor(menu.BtnGachaBox, Color.white, false);
                    menu.BtnGachaBox.collider.enabled = true;
                }
                else if (GamerHelper.checkRewardAlreadyGet(rewardID, true))
                {
                    NGUItools.SpriteChangeToGrey(menu.BtnGachaBox, false);
                    menu.BtnGachaBox.collider.enabled = false;
                    menu.BtnGachaBox.GetComponent<UISprite>().spriteName = "baoxiangopen";
                    menu.BtnGachaBox.GetComponent<TweenScale>().enabled = false;
                }
                else
                {
                    menu.BtnGachaBox.GetComponent<UISprite>().spriteName = "baoxiang";
                    menu.BtnGachaBox.GetComponent<TweenScale>().enabled = false;
                    NGUItools.SpriteChangeToColor(menu.BtnGachaBox, Color.white, false);
                    menu.BtnGachaBox.collider.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// This same event also reaches OnvalueChanged, whose initData refreshes the chest again.
    /// </summary>
    [Observer(NotifyType.GamerChangeGameValue)]
    public void OnChangeValue(GameEvent evt)
    {
        initGachaBox();
    }

    /// <summary>
    /// Event arguments are the Gacha drawn and its List&lt;Item&gt;. buttonDoGacha goes to the
    /// popup so it can repeat the same draw.
    /// </summary>
    [Observer(NotifyType.GachaBuy)]
    public void OnGachaBuy(GameEvent evt)
    {

        Gacha gacha = (Gacha)evt.getArgs()[0];
        List<Item> list = (List<Item>)evt.getArgs()[1];
        WaitingManager.getInstance().StopConnecting();
        object[] arg = new object[3];
        arg[0] = gacha;
        arg[1] = list;
        arg[2] = buttonDoGacha;
        popHeroGetMgr = (PopHeroGetManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopHeroGetControl", arg, false, false);
        popHeroGetMgr.registGachaShow(showGacha);
        // With at most one cached gacha the list is queried again and OnQueryOver rebuilds;
        // otherwise the labels are refreshed straight away.
        if (LocalCache.Gamer.GachaList.Count <= 1)
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.QueryGachaList();
        }
        else
        {
            initData();
        }
    }

    [Observer(NotifyType.ItemListUpdate)]
    public void OnItemChange(GameEvent evt)
    {
        initData();
    }

    [Observer(NotifyType.GamerChangeGameValue)]
    public void OnvalueChanged(GameEvent evt)
    {
        initData();
    }

    /// <summary>
    /// arg is a List&lt;object&gt; holding an int result content and the Action to run when the
    /// show closes. The content is wrapped in a one-item list for the animation.
    /// </summary>
    private void showGacha(object arg)
    {
        List<object> args = (List<object>)arg;
        int content = (int)args[0];
        onGachaShowOver = (Action)args[1];
        GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_GACHARESULT);
        gachaShowUI = (GameObject)Instantiate(Resources.Load(UI_GACHAANIMPREFAB));
        gachaShowUI.transform.parent = anchor;
        ui.UIPopManager.getInstence().pushWindows(gachaShowUI.GetComponent<UIPanel>());
        GachaShowUIManager manager = gachaShowUI.GetComponent<GachaShowUIManager>();
        manager.SetOnShowClosed(OnShowClosed);
        manager.setOnDetail(OnHeroDetail);
        manager.setOnMore(OnHeroMore);
        List<int> cons = new List<int>();
        cons.Add(content);
        manager.SetStyle(GachaShowType.GACHA, false);
        manager.SetContent(cons);
        gachaShowUI.transform.localScale = Vector3.one;
        manager.Play();
    }

    /// <summary>
    /// Debounce drops a draw sent within 0.06666667 seconds of the previous one. With a send at
    /// 10.00, a click at 10.05 is ignored and one at 10.07 goes out. Only sent requests move
    /// lockGachaTime.
    /// </summary>
    protected void doGacha(object arg)
    {
        if (arg == null)
            return;
        if (Time.time - lockGachaTime <= 0.06666667f)
            return;

        lockGachaTime = Time.time;
        WaitingManager.getInstance().StartConnecting();
        Gacha gacha = (Gacha)arg;
        DataSender.Gacha(gacha.GachaID);
    }
    /// <summary>
    /// Only a positive VIP experience gain rebuilds. initMenu does nothing further once the hero
    /// exists.
    /// </summary>
    [Observer(NotifyType.GamerGainVIPExp)]
    public void onGamerGainVipExp(GameEvent evt)
    {
        int value = (int)evt.getArgs()[0];
        if (value > 0)
        {
            initMenu();
            initData();
        }
    }
}

/// <summary>
/// Holds an announcement together with a DateTime named later; both fields are public and set only
/// by the constructor.
/// </summary>
public class AnnouncementData
{
    public Announcement announcement;
    public DateTime later;

    public AnnouncementData(Announcement announcement, DateTime later)
    {
        this.announcement = announcement;
        this.later = later;
    }
}
