/*
 * Runs the gacha screen. It opens a full-screen background, or reuses one passed in, then the
 * gacha panel, and wires the panel's buttons. It keeps prices, coupon counts, the free-draw
 * countdown and the point box in step with the cached player data. Button handlers check cost,
 * hero room and a short click lock before sending a draw request. The replies arrive through the
 * Observer methods, which open the result window and refresh the panel. Hiding moves panels to
 * y=3000 instead of destroying them, and destory gives back the main menu bars and camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO;
using CYMEZO.Game;
using COTK.Views;
using CYMEZO.UIData;
using COTK.Controllers;
using DrasaNia.Framework;
using COTK.IntroImpl;
public class GachaUIManager : NUIManager
{
    /// <summary>
    /// Opened only after the background is instantiated, from openMain.
    /// </summary>
    protected const string UI_PREFAB = "uiGachaPanel";
	protected const string BG_PREFAB = "UIFullBG";
    /// <summary>
    /// Loaded from Resources and instantiated again for each result show in showGacha.
    /// </summary>
    protected const string UI_GACHAANIMPREFAB = "GUI/GachaShowUI/gachaShowUI";
	protected const string UI_ANIMNAME = "choujiang";
    /// <summary>
    /// Main panel root; hide, reopen and onCloseDetail move it between y=0 and y=3000 instead of
    /// deactivating it.
    /// </summary>
    protected GameObject window;
    /// <summary>
    /// Either passed in through open, which sets isHasBG so destory leaves it open, or created here
    /// and then closed by destory.
    /// </summary>
    protected GameObject windowBG;

    protected UIGachaMenu menu;

    protected LinkedList<model.hero.HeroContainer> heroCons;
    /// <summary>
    /// Queue of animation callbacks, consumed from the front by startAnim and skipAnim; initData
    /// replaces it with an empty list on each refresh.
    /// </summary>
    protected List<OnEvent> anims;
    protected bool needInit = false;
    private List<Gacha> gachaPool;
    /// <summary>
    /// Next free draw time of the pool entry with ID 2, copied in initData; UpdateFreeTime and
    /// onGachaGemClick compare server time against it.
    /// </summary>
    private DateTime FreeTime;
    private DateTime NowTime;
    /// <summary>
    /// Time.time of the last countdown refresh, so Update runs UpdateFreeTime at most once per
    /// second.
    /// </summary>
    private float lastTime = 0.0f;
    /// <summary>
    /// Gates all work in Update; set only once the panel has been filled.
    /// </summary>
    private bool MenuLoaded = false;
    protected view.ui.PopHeroGetManager popHeroGetMgr;
    private GameObject gachaShowUI;
	/// <summary>
	/// Handler of the last draw button pressed. It is passed to the result window and replayed by
	/// OnHeroMore for a repeat draw, and it is null after a point-box draw.
	/// </summary>
	private OnEvent buttonDoGacha = null;
	/// <summary>
	/// Time.time of the last accepted request, shared by doGacha and onGachaBoxClick, so a second
	/// request within 0.06666667 seconds of either is dropped.
	/// </summary>
	private float lockGachaTime = 0;
    private Action onGachaShowOver = null;
    private static readonly int GACHA_REWARD = 8; // 获得宝箱
    /// <summary>
    /// One full swap cycle, from the start of one hold to the next, is 2.0 + 0.25 + 0.25 = 2.5
    /// seconds, a little longer in practice because Update checks each phase once per frame.
    /// </summary>
    private static readonly float FADE_DURATION = 0.25f;
    /// <summary>
    /// Hold time while the coupon face shows; NAME_RESERVE_DURATION is used for the gem face, and
    /// both are 2.0 seconds.
    /// </summary>
    private static readonly float RESERVE_DURATION = 2.0f;
    private static readonly float NAME_RESERVE_DURATION = 2.0f;
    /// <summary>
    /// Texts that FadeIn writes to the gem draw label as the faces alternate: couponTex for the
    /// coupon face, and gemTex for the gem face, which is a price or the free text set in initData.
    /// </summary>
    private string couponTex;
    private string gemTex;
    /// <summary>
    /// State of the icon swap run from Update: once isFading is set, it moves through hold, fade
    /// out and fade in in turn, each phase timed from its own begin time.
    /// </summary>
    private bool isReserving = false;
    private float reserveBeiginTime = 0.0f;
    private bool isFadingOut = false;
    private float fadeOutBeiginTime = 0.0f;
    private bool isFadingIn = false;
    private float fadeInBeiginTime = 0.0f;
    private bool isFading = false;
    /// <summary>
    /// True while the coupon face shows; FadeIn flips it, and FadeOut uses it to pick which icon to
    /// fade.
    /// </summary>
    private bool isCoupon = false;
    /// <summary>
    /// Set false in open, so onBgInstantiated goes on to schedule openMain.
    /// </summary>
    private bool needQuery = true;

    /// <summary>
    /// arg, when given, must be a List&lt;object&gt; whose first element may be an existing
    /// background. Without one, the BG prefab is opened and onBgInstantiated runs when it is
    /// instantiated; with one, onBgInstantiated runs at once.
    /// </summary>
    public override void open(object arg)
    {
        if (arg != null)
        {
            List<object> args = (List<object>)arg;
            if (args[0] != null)
            {
                windowBG = (GameObject)args[0];
            }
        }
        // Paired with the Unbind in destory.
        COTK.ClientNotifier.Instance().Bind(this);
        needQuery = false;
        // May still be empty here; onInstantiated then asks for the list, and OnQueryOver reads
        // the cache again.
        gachaPool = LocalCache.Gamer.GachaList;
        if (windowBG == null)
        {
            ui.UIManager.getInstance().openUI(new string[] { BG_PREFAB },
          new ui.OnOpenComplete(onOpenCompleted),
          new ui.OnInstantiateOver[] { new ui.OnInstantiateOver(onBgInstantiated) },
          anchor, true);
        }
        else
        {
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

    [COTK.Observer(COTK.NotifyType.GachaQuery)]
    public void OnQueryOver(model.GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        gachaPool = LocalCache.Gamer.GachaList;
        initMenu();
        initData();
        MenuLoaded = true;
    }

    /// <summary>
    /// Called by name through Invoke from onBgInstantiated; its instantiation callback is
    /// onInstantiated.
    /// </summary>
    private void openMain()
    {
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB },
        new ui.OnOpenComplete(onOpenCompleted),
        new ui.OnInstantiateOver[] { new ui.OnInstantiateOver(onInstantiated) },
        anchor, true);
    }

    /// <summary>
    /// Undoes hide: it hides the main bars again, sets the background back to the HERO atlas,
    /// returns the panel to the origin and reopens the result window if there is one.
    /// </summary>
    public override void reopen(object arg)
    {
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        if (windowBG != null)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.setBGAtlas((int)view.ui.BGAtlasTools.BGEnum.HERO);
        }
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
    /// Teardown steps in order: unbind, close the panel and the result window, set the WELFARE
    /// atlas, and close the background only when this manager opened it. It then restores the
    /// camera paused in onBgInstantiated and the main bars before destroying this object.
    /// </summary>
    public override void destory(object arg)
    {
        COTK.ClientNotifier.Instance().Unbind(this);
        if (menu != null)
        {
            menu.close();
        }
        if (popHeroGetMgr != null)
        {
            popHeroGetMgr.close(null);
        }
        if (windowBG != null)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.setBGAtlas((int)view.ui.BGAtlasTools.BGEnum.WELFARE);
        }
        if (!isHasBG && windowBG != null)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.close();
        }



        model.GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Moves the panel to y=3000 rather than deactivating it, so reopen only has to move it back.
    /// </summary>
    public override void hide(object arg)
    {
        if (window != null)
        {
            window.transform.localPosition = new Vector3(0, 3000, 0);
        }
        if (popHeroGetMgr != null)
        {
            popHeroGetMgr.hide(null);
        }
        if (windowBG != null)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.setBGAtlas((int)view.ui.BGAtlasTools.BGEnum.WELFARE);
        }
    }

    private void init()
    {

    }

    void Start()
    {
        init();
    }

    void onOpenCompleted(GameObject window)
    {

    }

    /// <summary>
    /// Wires each button to its handler. If the cached pool has entries it fills the panel at once;
    /// if not, it shows the waiting indicator and requests the list, and OnQueryOver does the
    /// filling.
    /// </summary>
    void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<UIGachaMenu>();
            menu.registGachaGemClick(new OnEvent(onGachaGemClick));
            menu.registGachaGemTenClick(new OnEvent(onGachaChainClick));
            menu.registGachaWineClick(new OnEvent(onGachaWineClick));
            menu.registGachaWineTenClick(new OnEvent(onGachaWineChainClick));
            menu.registGachaSpecialClick(new OnEvent(onSpecialGachaClick));
            menu.registGachaBoxClick(new OnEvent(onGachaBoxClick));
            menu.registCloseClick(new OnEvent(close));
            if (LocalCache.Gamer.GachaList.Count <= 0)
            {
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryGachaList();
            }
            else
            {
                initMenu();
                initData();
                // Set only once the pool has entries. With a pending query OnQueryOver sets it.
                MenuLoaded = true;
            }
        }
    }

    /// <summary>
    /// Runs for both a created and a passed-in background. It pauses the main camera, which destory
    /// restores, hides the main bars and sets the HERO atlas. Invoke with zero delay queues
    /// openMain instead of calling it inside this method.
    /// </summary>
    void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence uiRefrence = this.windowBG.GetComponent<UIRefrence>();
            model.GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            UIFullBGMenu bgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.setBGAtlas((int)view.ui.BGAtlasTools.BGEnum.HERO);
            if (!needQuery)
            {
                Invoke("openMain", 0.0f);
            }
        }
    }

    /// <summary>
    /// Does nothing until the panel is filled. When a phase's time has passed, it starts the next
    /// phase and stamps that phase's begin time, so the swap keeps cycling for as long as isFading
    /// stays true.
    /// </summary>
    new void Update()
    {
        if (MenuLoaded && gachaPool != null)
        {
            // Example: with lastTime 10.0, Time.time 10.98 skips the refresh; at 11.01
            // UpdateFreeTime runs and lastTime becomes 11.01.
            if (Time.time - lastTime >= 1)
            {
                UpdateFreeTime();
                lastTime = Time.time;
            }

            // 免费优惠券抽取动画效果
            if (isFading)
            {
                if (isReserving)
                {
                    float reserveDuration = isCoupon ? RESERVE_DURATION : NAME_RESERVE_DURATION;
                    if (Time.time - reserveBeiginTime > reserveDuration)
                    {
                        isReserving = false;
                        FadeOut();
                        isFadingOut = true;
                        fadeOutBeiginTime = Time.time;
                    }
                }
                if (isFadingOut && (Time.time - fadeOutBeiginTime > FADE_DURATION))
                {
                    isFadingOut = false;
                    FadeIn();
                    isFadingIn = true;
                    fadeInBeiginTime = Time.time;
                }
                if (isFadingIn && (Time.time - fadeInBeiginTime > FADE_DURATION))
                {
                    isFadingIn = false;
                    isReserving = true;
                    reserveBeiginTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Before FreeTime, it writes the remaining span to both countdown labels; a FreeTime of
    /// 12:00:00 and a server time of 11:58:30 give 1 minute 30 seconds. From FreeTime on, it calls
    /// initData on every tick, which shows the free state and reads FreeTime from the pool again.
    /// </summary>
    private void UpdateFreeTime()
    {
        NowTime = LocalCache.Server.ServerTime;
        TimeSpan subTime = new TimeSpan(0);
        if (LocalCache.Server.ServerTime.CompareTo(FreeTime) < 0)
        {
            subTime = FreeTime - NowTime;
            menu.setFreeGachaTime(TimeSpanHelpers.FormatHHDDSS(subTime) + model.TxtConstants.TXT_NEXTFREE);
            menu.labelGemOnceTip.text = (TimeSpanHelpers.FormatHHDDSS(subTime) + model.TxtConstants.TXT_NEXTFREE);
        }
        else
        {
            initData();
        }
    }

    /// <summary>
    /// Starts the swap on the gem face. Tweens are enabled and colours reset, and the coupon icon
    /// is tweened from alpha 0 to 0 so it stays invisible. isCoupon is false, so the first FadeOut
    /// fades the gem icon.
    /// </summary>
    private void initPriceInTurn()
    {
        EnableTween(true);
        isFading = true;
        isReserving = true;
        reserveBeiginTime = Time.time;
        isCoupon = false;
        couponTex = "1";
        menu.couponFrontIcon.SetActive(true);
        menu.gemFrontIcon.SetActive(true);

        TweenAlpha tween = GetTween(menu.couponFrontIcon);
        tween.from = 0.0f;
        tween.to = 0.0f;
        tween.duration = FADE_DURATION;
        tween.ResetToBeginning();
        tween.Play();
    }

    /// <summary>
    /// Passes true to menu.Init when the VIP level reaches the requirement of the pool entry with
    /// ID 5; with a requirement of 4, VIP 4 gives true and VIP 3 gives false. That entry must
    /// exist, because List.Find returns null for a missing one.
    /// </summary>
    private void initMenu()
    {
        if (menu != null)
        {
            Gacha specialGacha = gachaPool.Find(g => g.GachaID == 5);
            if (LocalCache.Gamer.VIPLevel >= specialGacha.Data.RequireVIPLevel)
            {
                menu.Init(true);
            }
            else
            {
                menu.Init(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds every price, count and icon from the cache. It runs after loading, on item, value,
    /// draw and VIP notifications, and each second once the free time has passed. The pool must
    /// hold entries with IDs 1 to 5, and the method ends by refreshing the point box.
    /// </summary>
    private void initData()
    {
        if (menu != null)
        {
            anims = new List<OnEvent>();
            if (gachaPool != null)
            {
                // A missing Wine entry counts as zero.
                GameValue value = LocalCache.Gamer.ValueList.Find(p => p.Type == GameValueType.Wine);
                int Wine = 0;
                if (value != null)
                {
                    Wine = value.Value;
                }

                NowTime = LocalCache.Server.ServerTime;

                menu.setTotalWine(Wine);
                Item item = ItemHelper.getGachaCoupon(LocalCache.Gamer);
                // The coupon counter shows only for a positive count; no coupon item or a count of
                // zero hides it.
                if (item != null && item.Number > 0)
                {
                    menu.couponRoot.gameObject.SetActive(true);
                    menu.setTotalCoupon(item.Number + string.Empty);
                }
                else
                {
                    menu.couponRoot.gameObject.SetActive(false);
                }
                //猫粮
                Gacha GachaData = gachaPool.Find(g => g.GachaID == 1);
                menu.setWineGacha(GachaData.GetCost(1) + string.Empty);
                menu.labelWineOnce.text = GachaData.GetCost(1) + string.Empty;

                //猫粮十
                GachaData = gachaPool.Find(g => g.GachaID == 4);
                menu.labelWineTen.text = GachaData.GetCost(1) + string.Empty;

                //至尊
                GachaData = gachaPool.Find(g => g.GachaID == 5);
                menu.labelSpecialGacha.text = GachaData.GetCost(1) + string.Empty;
                menu.labelSpecialOnce.text = GachaData.GetCost(1) + string.Empty;

                //猫罐
                GachaData = gachaPool.Find(g => g.GachaID == 2);
  
                FreeTime = GachaData.NextFreeTime;
                menu.freeShine.SetActive(false);
                // Before the free time, the single draw costs one coupon if the player holds one,
                // and otherwise the entry's cost. From the free time on, the icons are hidden and
                // the free text replaces the price.
                if (LocalCache.Server.ServerTime.CompareTo(FreeTime) < 0)
                {
                    TimeSpan subTime = FreeTime - NowTime;
                    menu.setFreeGachaTime(TimeSpanHelpers.FormatHHDDSS(subTime) + model.TxtConstants.TXT_NEXTFREE);
                    menu.labelGemOnceTip.text = (TimeSpanHelpers.FormatHHDDSS(subTime) + model.TxtConstants.TXT_NEXTFREE);
                    int discountCost = 1;
                    gemTex = GachaData.GetCost(1) + string.Empty;

                    // Example: 3 coupons show the coupon icons and a price of 1; no coupons show
                    // the gem icons and GetCost(1).
                    if (item != null && item.Number >= discountCost)
                    {
                        menu.couponFrontIcon.SetActive(true);
                        menu.gemFrontIcon.SetActive(false);
                        menu.labelGemOnceTip.text = model.TxtConstants.TXT_COUPONGACHATIP;
                        menu.couponOnceIcon.SetActive(true);
                        menu.gemOnceIcon.SetActive(false);
                        menu.labelGemOnce.text = discountCost.ToString();
                        menu.setGemGacha(discountCost.ToString());
                    }
                    else
                    {
                        menu.couponFrontIcon.SetActive(false);
                        menu.gemFrontIcon.SetActive(true);
                        menu.couponOnceIcon.SetActive(false);
                        menu.gemOnceIcon.SetActive(true);
                        menu.labelGemOnce.text = GachaData.GetCost(1) + string.Empty;
                        menu.setGemGacha(GachaData.GetCost(1) + string.Empty);
                    }
                }
                else
                {
                    menu.freeShine.SetActive(true);
                    menu.setFreeGachaTime(string.Empty);
                    menu.labelGemOnceTip.text = (model.TxtConstants.TXT_FREEGACHATIP);
                    menu.setGemGacha(model.TxtConstants.TXT_FREETOGACHA);
                    menu.labelGemOnce.text = model.TxtConstants.TXT_FREETOGACHA;
                    menu.couponOnceIcon.SetActive(false);
                    menu.gemOnceIcon.SetActive(false);
                    // gemTex also gets the free text, so the swap's gem face would show it.
                    gemTex = model.TxtConstants.TXT_FREETOGACHA;
                    menu.couponFrontIcon.SetActive(false);
                    menu.gemFrontIcon.SetActive(false);
                }

                //10连宝石
                GachaData = gachaPool.Find(g => g.GachaID == 3);
                // The ten draw shows the entry's cost with the gem icon whatever the coupon count;
                // onGachaChainClick decides the coupon payment on its own.
                menu.couponTenIcon.SetActive(false);
                menu.gemTenIcon.SetActive(true);
                menu.labelGemTen.text = GachaData.GetCost(1) + string.Empty;

                
            }
            initGachaBox();
        }
    }

    /// <summary>
    /// Shows draw points against the cost of the reward source GACHA_REWARD, and turns on the
    /// button's scale tween only when the bar is full. With a cost of 100, 100 points turn it on;
    /// 99 points, or a missing source that leaves maxScore at 0, leave it off.
    /// </summary>
    private void initGachaBox()
    {
        if (menu != null)
        {
            int maxScore = 0;
            GachaSource gs = SourceCache<GachaSource>.GetSource(GACHA_REWARD);
            if (gs != null)
            {
                maxScore = gs.CostValue;
            }
            int curScore = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.GachaPoint);

            menu.setGachaSlider(curScore, maxScore);

            if (maxScore > 0 && curScore >= maxScore)
            {
                menu.BtnGachaBox.GetComponent<TweenScale>().enabled = true;
            }
            else
            {
                menu.BtnGachaBox.GetComponent<TweenScale>().enabled = false;
            }

            menu.setRewardTitle(LanguageCache.Get("rules-recruit-title"));//十次寻访必得任务栏名称
        }
    }

    /// <summary>
    /// Shares the click lock with doGacha. With enough points, it clears buttonDoGacha and sends a
    /// draw for the source's gacha ID. Otherwise it opens a reward preview built from reward source
    /// 240 and the rules text, passing the values, items, null, 0 and the title in that order.
    /// </summary>
    private void onGachaBoxClick(object arg)
    {
        if (Time.time - lockGachaTime <= 0.06666667f)
        {
            return;
        }
        lockGachaTime = Time.time;
        int maxScore = 0;
        GachaSource gs = SourceCache<GachaSource>.GetSource(GACHA_REWARD);
        if (gs != null)
        {
            maxScore = gs.CostValue;
        }
        int curScore = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.GachaPoint);

        if (maxScore > 0 && curScore >= maxScore)
        {
            if (gs != null)
            {
                buttonDoGacha = null;
                WaitingManager.getInstance().StartConnecting();
                DataSender.Gacha(gs.GachaID);
            }
        }
        else
        {
            RewardSource reward = SourceCache<RewardSource>.GetSource(240);
            var popInfos = new List<object>();
            popInfos.Add(reward.RewardValueList);
            popInfos.Add(reward.RewardItemRewardList);
            popInfos.Add(null);
			popInfos.Add(0);
            popInfos.Add(LanguageCache.Get("rules-recruit-reward"));
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", popInfos, true, false);
        }
    }

    /// <summary>
    /// Fades the icon of the face now showing, together with the price label, from alpha 1 to 0.
    /// ResetToBeginning makes each call start again from the beginning even if the tween has run
    /// before.
    /// </summary>
    private void FadeOut()
    {
        TweenAlpha tween;
        if (isCoupon)
        {
            tween = GetTween(menu.couponFrontIcon);
        }
        else
        {
            tween = GetTween(menu.gemFrontIcon);
        }
        tween.from = 1.0f;
        tween.to = 0.0f;
        tween.duration = FADE_DURATION;
        tween.ResetToBeginning();
        tween.Play();

        TweenAlpha gemGachaTween = GetTween(menu.labelGemGacha.gameObject);
        gemGachaTween.from = 1.0f;
        gemGachaTween.to = 0.0f;
        gemGachaTween.duration = FADE_DURATION;
        gemGachaTween.ResetToBeginning();
        gemGachaTween.Play();
    }

    /// <summary>
    /// Swaps faces while both are invisible. It sets the label to the other face's text, flips
    /// isCoupon and fades the new icon and the label from 0 to 1.
    /// </summary>
    private void FadeIn()
    {
        TweenAlpha tween;
        if (isCoupon)
        {
            menu.setGemGacha(gemTex);
            isCoupon = false;
            tween = GetTween(menu.gemFrontIcon);
        }
        else
        {
            menu.setGemGacha(couponTex);
            isCoupon = true;
            tween = GetTween(menu.couponFrontIcon);
        }
        tween.from = 0.0f;
        tween.to = 1.0f;
        tween.duration = FADE_DURATION;
        tween.ResetToBeginning();
        tween.Play();

        TweenAlpha gemGachaTween = GetTween(menu.labelGemGacha.gameObject);
        gemGachaTween.from = 0.0f;
        gemGachaTween.to = 1.0f;
        gemGachaTween.duration = FADE_DURATION;
        gemGachaTween.ResetToBeginning();
        gemGachaTween.Play();
    }

    /// <summary>
    /// Enables or disables the three swap tweens and sets full white back on the icons and the
    /// label, so anything a stopped tween left faded is visible again.
    /// </summary>
    private void EnableTween(bool enable)
    {
        GetTween(menu.gemFrontIcon).enabled = enable;
        GetTween(menu.couponFrontIcon).enabled = enable;
        GetTween(menu.labelGemGacha.gameObject).enabled = enable;
        menu.gemFrontIcon.GetComponent<UISprite>().color = Color.white;
        menu.couponFrontIcon.GetComponent<UISprite>().color = Color.white;
        menu.labelGemGacha.color = Color.white;
    }

    /// <summary>
    /// Adds the TweenAlpha on first use, so later calls reuse the same component.
    /// </summary>
    private TweenAlpha GetTween(GameObject obj)
    {
        TweenAlpha tween = obj.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = obj.AddComponent<TweenAlpha>();
        }
        return tween;
    }

    private void showNotEnoughResource()
    {
        MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, LanguageCache.Get("TXT_NOT_ENOUGH_WINE"), 
            model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, null, null, null, (int)view.ui.QueryType.BUY_WINE, null, null);
    }

    /// <summary>
    /// Checks one draw's cost against the player's balance of the entry's cost type. A Wine
    /// shortfall opens the buy-wine prompt; any other type, or a type with no balance entry, goes
    /// to the main menu's resource check. Hero room is checked next, then the spend is reported and
    /// doGacha sends the request. Example: 300 wine against a cost of 200 passes and reports 100
    /// remaining; without a balance entry consum stays 0.
    /// </summary>
    private void GachaClickApply(Gacha gacha)
    {
        GameValue gameValue = LocalCache.Gamer.ValueList.Find(p => p.Type == gacha.Data.CostType);
        int consum = 0;
        if (gameValue != null)
        {
            consum = gameValue.Value;
            if (gameValue.Type == GameValueType.Wine)
            {
                if (consum < gacha.GetCost(1))
                {
                    showNotEnoughResource();
                    return;
                }
            }
            else if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(gacha.GetCost(1), gameValue.Type, true))
            {
                return;
            }
        }
        else
        {
            if (!(UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(gacha.GetCost(1), gacha.Data.CostType, true)))
            {
                return;
            }
        }
        if(!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }

        StatisticTools.CostVirtualCurrency("Gacha" + gacha.Data.CostType.ToString() + gacha.GetCost(1).ToString(), gacha.GetCost(1), consum - gacha.GetCost(1), gacha.Data.CostType);
        doGacha(gacha);
    }

    /// <summary>
    /// Stores itself in buttonDoGacha before the checks, so a repeat from the result window runs
    /// the same checks again; the wine-ten and special handlers do the same.
    /// </summary>
    private void onGachaWineClick(object arg)
    {
        Gacha data = gachaPool.Find(g => g.GachaID == 1);
        buttonDoGacha = new OnEvent(onGachaWineClick);
        GachaClickApply(data);
    }

    private void onGachaWineChainClick(object arg)
    {
        Gacha data = gachaPool.Find(g => g.GachaID == 4);
        buttonDoGacha = new OnEvent(onGachaWineChainClick);
        GachaClickApply(data);
    }

    private void onSpecialGachaClick(object arg)
    {
        Gacha data = gachaPool.Find(g => g.GachaID == 5);
        buttonDoGacha = new OnEvent(onSpecialGachaClick);
        GachaClickApply(data);
    }

    /// <summary>
    /// Hero room is checked first. With ten or more coupons the draw is sent without
    /// GachaClickApply's cost check; otherwise the entry's own cost goes through GachaClickApply.
    /// </summary>
    private void onGachaChainClick(object arg)
    {
		Gacha data = gachaPool.Find(g => g.GachaID == 3);
		buttonDoGacha = new OnEvent(onGachaChainClick);
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }
        Item item = ItemHelper.getGachaCoupon(LocalCache.Gamer);
        int discountCost = 10;

        if (item != null && item.Number >= discountCost)
        {
            doGacha(data);
        }
        else
        {
            GachaClickApply(data);
        }
    }

    /// <summary>
    /// Picks the payment path in order: at or after FreeTime the draw is sent directly; before it,
    /// one coupon is enough to send it directly; otherwise GachaClickApply checks the cost.
    /// FreeTime is whatever the last initData copied.
    /// </summary>
    private void onGachaGemClick(object arg)
    {
		Gacha data = gachaPool.Find(g => g.GachaID == 2);
		buttonDoGacha = new OnEvent(onGachaGemClick);
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0, windowBG))
        {
            return;
        }
        if (LocalCache.Server.ServerTime.CompareTo(FreeTime) >= 0)
        {
            doGacha(data);
        }
        else
        {
            Item item = ItemHelper.getGachaCoupon(LocalCache.Gamer);
            int discountCost = 1;

            if (item != null && item.Number >= discountCost)
            {
                doGacha(data);
            }
            else
            {
                GachaClickApply(data);
            }
        }
    }

    /// <summary>
    /// Pops the show panel pushed in showGacha, advances the intro for the end of the show, then
    /// runs the callback stored by showGacha.
    /// </summary>
    private void OnShowClosed()
    {
        ui.UIPopManager.getInstence().popWindows(gachaShowUI.GetComponent<UIPanel>());
        model.GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_GACHASHOWOVER);
        if (onGachaShowOver != null) onGachaShowOver();
    }

    /// <summary>
    /// Brings the background to the origin, keeping its z, and moves the show panel to y=3000. The
    /// detail popup gets the hero, the background and onCloseDetail, which brings the show panel
    /// back and moves the background and main panel to y=3000.
    /// </summary>
    private void OnHeroDetail(object arg)
    {
        if (arg == null)
        {
            return;
        }
        if (windowBG != null)
        {
            windowBG.transform.localPosition = new Vector3(0.0f, 0.0f, windowBG.transform.localPosition.z);
        }
        if (gachaShowUI != null)
        {
            gachaShowUI.transform.localPosition = new Vector3(0, 3000, 0);
        }
        model.hero.HeroContainer data = (model.hero.HeroContainer)arg;
        List<object> popInfos = new List<object>();
        popInfos.Add(data);
        popInfos.Add(windowBG);
        popInfos.Add(new OnEvent(onCloseDetail));
        popInfos.Add(true);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", popInfos);
    }

    private void onCloseDetail(object arg)
    {
        if (windowBG != null)
        {
            windowBG.transform.localPosition = new Vector3(0.0f, 3000.0f, windowBG.transform.localPosition.z);
        }
        if (window != null)
        {
            window.transform.localPosition = new Vector3(0, 3000, 0);
        }
        if (gachaShowUI != null)
        {
            gachaShowUI.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Repeats the last button handler, checks and request included; does nothing after a point-box
    /// draw.
    /// </summary>
    private void OnHeroMore(object arg)
    {
        if (buttonDoGacha != null)
            buttonDoGacha(null);
    }

    /// <summary>
    /// Refreshes only the point box; OnvalueChanged handles the same notification with a full
    /// initData.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.GamerChangeGameValue)]
    public void OnChangeValue(model.GameEvent evt)
    {
        initGachaBox();
    }

	/// <summary>
	/// Draw reply: the args hold the Gacha drawn and the items received. It opens the result popup
	/// with them and buttonDoGacha, and hooks showGacha. With one pool entry or none it queries the
	/// list again; otherwise it refreshes the panel.
	/// </summary>
	[COTK.Observer(COTK.NotifyType.GachaBuy)]
    public void OnGachaBuy(model.GameEvent evt)
    {
        Gacha type = (Gacha)evt.getArgs()[0];
        List<Item> items = (List<Item>)evt.getArgs()[1];
        WaitingManager.getInstance().StopConnecting();
        object[] getPopInfos = new object[]{type, items, buttonDoGacha};
        popHeroGetMgr = (view.ui.PopHeroGetManager)MainUIManager.getInstence().createPopWindows(
            "prefabs/menucontrol/PopHeroGetControl", getPopInfos, false, false);
        popHeroGetMgr.registGachaShow(new OnEvent(showGacha));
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

    [COTK.Observer(COTK.NotifyType.ItemListUpdate)]
    public void OnItemChange(model.GameEvent evt)
    {
        initData();
    }

    [COTK.Observer(COTK.NotifyType.GamerChangeGameValue)]
    public void OnvalueChanged(model.GameEvent evt)
    {
        initData();
    }

    /// <summary>
    /// Expects a List&lt;object&gt; of a hero ID and an Action to run on close. It creates a new
    /// show panel under anchor and pushes it on the pop stack, wires the close, detail and more
    /// callbacks, and plays a single-hero show.
    /// </summary>
    private void showGacha(object arg)
    {
        List<object> args = (List<object>)arg;
        int heroId = (int)args[0];
        onGachaShowOver = (Action)args[1];

        model.GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_GACHARESULT);
        
        gachaShowUI = GameObject.Instantiate(Resources.Load(UI_GACHAANIMPREFAB)) as GameObject;
        gachaShowUI.transform.parent = anchor;
        ui.UIPopManager.getInstence().pushWindows(gachaShowUI.GetComponent<UIPanel>());
        GachaShowUIManager mgr = gachaShowUI.GetComponent<GachaShowUIManager>();
        mgr.SetOnShowClosed(OnShowClosed);
        mgr.setOnDetail(OnHeroDetail);
        mgr.setOnMore(OnHeroMore);
        List<int> rewards = new List<int>();
        rewards.Add(heroId);
        mgr.SetStyle(GachaShowType.SINGLE, false);
        mgr.SetContent(rewards);
        // Assigning transform.parent keeps the world scale, so the local scale is reset to one
        // after attaching.
        gachaShowUI.transform.localScale = Vector3.one;
        mgr.Play();
    }

    protected void doCouponGacha(Item item, int number)
    {
        WaitingManager.getInstance().StartConnecting();
        DataSender.UseItem(item, number, string.Empty);
    }

    /// <summary>
    /// Ignores null and any call within 0.06666667 seconds of the last accepted request. Otherwise
    /// it stamps the lock, shows the waiting indicator, which OnGachaBuy stops, and sends the gacha
    /// ID.
    /// </summary>
    protected void doGacha(object arg)
    {
		if (arg == null)
		{
			return;
		}

        if (Time.time - lockGachaTime <= 0.06666667f)
        {
            return;
        }
        lockGachaTime = Time.time;
        WaitingManager.getInstance().StartConnecting();
        Gacha type = (Gacha)arg;
        DataSender.Gacha(type.GachaID);
    }

    /// <summary>
    /// Drops the head, then runs the next callback and removes it; [a, b, c] ends as [c] after b
    /// runs, and with one item only the drop happens.
    /// </summary>
    private void skipAnim()
    {
        if (anims.Count > 0)
        {
            anims.RemoveAt(0);
            if (anims.Count > 0)
            {
                OnEvent anim = anims[0];
                anim(null);
                anims.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// The head is removed only if the list is still non-empty after the callback runs; [a, b] runs
    /// a and leaves [b].
    /// </summary>
    private void startAnim()
    {
        if (anims.Count > 0)
        {
            OnEvent anim = anims[0];
            anim(null);
            if (anims.Count > 0)
            {
                anims.RemoveAt(0);
            }
        }
    }

    private void openGachaEfx(object arg)
    {
    }

    /// <summary>
    /// Acts only when the panel exists, and then advances the animation queue.
    /// </summary>
    protected void openGachaLevelUp(object arg)
    {
        if (menu != null)
        {
            closeGachaLevelUp();
        }
    }

    protected void openGachaLevelDown(object arg)
    {
    }

    private void closeGachaLevelUp()
    {
        startAnim();
    }

    /// <summary>
    /// Only a positive gain refreshes; initMenu checks the VIP gate again before initData refreshes
    /// the prices.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.GamerGainVIPExp)]
    public void onGamerGainVipExp(model.GameEvent evt)//角色vip等级升级
    {
        int exp = (int)evt.getArgs()[0];
        if (exp > 0)
        {
            initMenu();
            initData();
        }
    }
}
