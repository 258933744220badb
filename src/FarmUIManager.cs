/*
 * Runs the main village screen: it fills the top bars with the player's level, gems, silver,
 * experience and energy, wires every village button to a window or popup, and reacts to server
 * notifications. Awake registers the button callbacks and binds the observer methods to
 * ClientNotifier, so Start's FormationUpdate broadcast and every later event reach this object.
 * Observers mostly set needRefresh, and Update then redraws the bars in one pass on the next
 * frame. Update also runs a once-per-second energy countdown, which only starts after
 * refreshUserData has run at least once. Purchases check the local resource cache first, show the
 * waiting indicator, send a request, and close the indicator when the matching notification
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using COTK;
using System.Linq;
using utils;
using ui;
using model;
using model.hero;
using COTK.Controllers;
using CYMEZO.UIData;
using DrasaNia.Framework;
using CYMEZO.Game;
using COTK.Utils;

public class FarmUIManager : NUIManager
{

    /// <summary>
    /// Target of every button registration, label update and visibility toggle; most methods use it
    /// without a null check, so it must be assigned before Awake.
    /// </summary>
    public UIVillage village;

    public Transform uiCenter;

    /// <summary>
    /// Indices passed to village.updateMenulist to highlight the matching bottom-menu entry when a
    /// section opens.
    /// </summary>
    private static readonly int MENULIST_HOME = 0;
    private static readonly int MENULIST_HERO = 1;
    private static readonly int MENULIST_GACHA = 2;
    private static readonly int MENULIST_ARENA = 3;
    private static readonly int MENULIST_QUEST = 4;
    private static readonly int MENULIST_WAR = 5;

    protected const string HEROITEM_PREFAB = "heroHeadPrefab";

    /// <summary>
    /// Set by refreshUserData; until then Update skips the energy timer, so the labels it writes
    /// are never shown before the bars are first filled.
    /// </summary>
    private bool MenuLoaded = false;

    /// <summary>
    /// Set by the observers and consumed once per frame by Update, so several events in one frame
    /// cause a single refreshUserData call.
    /// </summary>
    private bool needRefresh = false;

    /// <summary>
    /// Time.time of the last energy-timer pass, used to run that block about once per second.
    /// </summary>
    private float lastTime = 0;

    /// <summary>
    /// Prefab array taken from the loaded head template; initHead instantiates element 0 of it.
    /// </summary>
    protected GameObject[] heroItems;
    protected HeroHeadPrefab heroList;

    /// <summary>
    /// Static, so the sign-in streak day written by signOver is shared by every instance;
    /// checkSigninVipReward uses its own local of the same name instead.
    /// </summary>
    private static int signDay = -1;
    private bool needShowSignin = true;

    private string nickName;

    private List<OnEvent> startWindows = new List<OnEvent>();

    private PopMainPlayerInfoManager PopPlayerInfo;

    private bool isHeadLoaded = false;
    private GameObject playerHead;

    private UISigninManager signinMrg;

    private bool isShowReport = false;


    // Use this for initialization
    void Awake()
    {
        // Runs in Awake so callbacks and observer binding exist before Start sends its own
        // notification.
        initData();
    }

    // Use this for initialization
    void Start()
    {
  
        AudioManager.getInstance().Play(AudioConstants.MUSIC_TOWN, true);
        // Broadcasts a formation update with argument 1; this object is already bound, so
        // updateHeroHead also receives it, but only acts once the head has loaded.
        FormationUpdateEvent fEvent = new FormationUpdateEvent();
        fEvent.addArgs(1);
        ClientNotifier.Instance().NotifyAll(NotifyType.FormationUpdate, fEvent);
        refreshUserData();

    }

    // Update is called once per frame
    void Update()
    {
        // Coalesces all refresh requests raised by observers since the last frame.
        if (needRefresh)
        {
            refreshUserData();
            needRefresh = false;

        }

        try
        {
            if (MenuLoaded)
            {
                // Throttles the timer block to roughly once per second of game time.
                if (Time.time - lastTime > 1)
                {
                    lastTime = Time.time;
                    // Stays zero unless a countdown is running, so the next-reward label shows
                    // zero when energy is full or was just restored.
                    TimeSpan rewardDurationTimeSpan = new TimeSpan(0);
                    DateTime nextRewardDateTime = LocalCache.Gamer.NextEnergyRestoreTime;

                    // The countdown runs only while energy is below the cached maximum; at or
                    // above it the recovery label is cleared.
                    if (LocalCache.Gamer.MaxEnergy > LocalCache.Gamer.Energy)
                    {
                        // Before the restore time the remaining span is shown; once it has passed,
                        // the else branch credits recovered energy locally without waiting for the
                        // server.
                        if (LocalCache.Server.ServerTime.CompareTo(nextRewardDateTime) < 0)
                        {
                            rewardDurationTimeSpan = nextRewardDateTime - LocalCache.Server.ServerTime;
                            village.setRecoveryTime(TimeSpanHelpers.FormatHHDDSS(rewardDurationTimeSpan));
                        }
                        else
                        {
                              // Caps the credited energy at the level's maximum and schedules the
                              // next restore EnergyRestoreDuration seconds from now, e.g. energy
                              // 40, max 50 and 15 recovered gives Min(55, 50) = 50.
                              int maxEnergy = Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level);
                              int recoveryEnergy = Calculation.Instance().CalculateEnergy(LocalCache.Server.ServerTime, nextRewardDateTime,maxEnergy);
                              LocalCache.Gamer.Energy = Mathf.Min(LocalCache.Gamer.Energy + recoveryEnergy, maxEnergy);

                              LocalCache.Gamer.NextEnergyRestoreTime = LocalCache.Server.ServerTime.AddSeconds(GlobalVar.EnergyRestoreDuration);
                               
                            if (LocalCache.Gamer.Energy > maxEnergy)
                            {
                                village.setPhysicalPower("[00ff00]" + LocalCache.Gamer.Energy + "[-]/" + maxEnergy);
                            }
                            else
                            {
                                village.setPhysicalPower(LocalCache.Gamer.Energy + "/" + maxEnergy);
                            }
                            // Slider index 1 is the energy bar; refreshUserData uses index 0 for
                            // experience.
                            village.setSliderValue(LocalCache.Gamer.Energy, maxEnergy,1);
                        }
                    }
                    else
                    {
                        village.setRecoveryTime(String.Empty);
                    }
                    village.setNextRewardTime(TimeSpanHelpers.FormatMMSS(rewardDurationTimeSpan));

                    bool isFirstPayRMB = false;
                    // A charged total of zero or less means the player has never paid, and only
                    // then is the charge hint shown.
                    if (LocalCache.Gamer.VIPData.ChargedRMB <= 0)
                    {
                        isFirstPayRMB = true;
                    }

                    if (!isFirstPayRMB)
                    {
                        NGUItools.ShowGameObject(village.ChargeHint,false,0);
                    }
                    else
                    {
                        NGUItools.ShowGameObject(village.ChargeHint, true, 0);
                    }

                }
            }
        }
        catch (System.Exception e)
        {
            // Any exception in the timer is logged and swallowed so one bad frame does not stop
            // later updates.
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Each regist call stores a callback that the village invokes with one object argument when
    /// its button is clicked.
    /// </summary>
    public void initData()
    {
        // register click event in village
        village.registArenaClick(menuCreateArena);
        village.registShopClick(menuCreateShop);
        village.registHomeClick(menuBackHome);
        village.registHeroEnterClick(menuCreateHeroEnter);
        village.registItemEnterClick(menuCreateItemEnter);
        village.registFormationEnterClick(menuCreateFormationEnter);
        village.registBattleClick(menuCreateBattle);
        village.registChallengeClick(menuCreateChallenge);
        village.registGachaClick(menuCreateGacha);
        village.registMessageClick(menuCreateMessage);
        village.registQuestClick(menuCreateQuest);
        village.registDailyQuestClick(menuCreateDailyQuest);
        village.registGiftClick(menuCreateBroadCast);
        village.registPhySliderClick(OnPhySliderClick);
        village.registEnergyClick(OnBuyEnergyClick);
        village.registBuyGemClick(OnChargeClick);
        village.registBuyMoneyClick(OnBuyMoneyClick);
        village.registGetRewardClick(OnGetRewardClick);
        village.registPlayerInfoClick(OnPlayerInfoClick);
        village.registActiveClick(menuCreateSignin);
        village.registConfigClick(OnSettingClick);
        village.registArenaRankClick(OnArenaRankClick);
        village.registLegendClick(menuCreateLegend);
        village.registRewardClick(menuCreateReward);
        village.registActiveSPClick(menuCreateActiveSP);
        village.registHeroChipsClick(menuCreateHeroChip);
        village.registHeroFusionClick(menuCreateHeroFusion);
        village.registActiveSPOpenClick(menuCreateActiveSPOpenMenu);
        village.registTowerClick(menuCreateTower);
        village.registActiveGachaClick(menuCreateActiveGachaMenu);
        village.registChatClick(menuCreateChatMenu);
        
        // Registers this object as the main menu with UIDataManager, then binds the
        // Observer-tagged methods so they start receiving notifications.
        UIDataManager.getInstance().setMainMenu(this);
        ClientNotifier.Instance().Bind(this);
    }

    /// <summary>
    /// Unbinds the observers so the notifier stops calling into a destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        ClientNotifier.Instance().Unbind(this);
    }

    [Observer(NotifyType.RefreshOnlineRewardTime)]
    public void RefreshOnlineRewardTime(GameEvent evt)
    {
        // The first argument is an offset in seconds, turned into an absolute time by adding it to
        // the server clock.
        int nextRefreshTimeSpan = (int)evt.getArgs()[0];
       
        DateTime now = LocalCache.Server.ServerTime.AddSeconds(nextRefreshTimeSpan);
        
        UIDataManager.getInstance().setNextOnlineReward(now);
    }

    [Observer(NotifyType.SpecialActivityQueryDailyGacha)]
    public void QueryGachaDone(GameEvent evt)
    {
        // Closes the waiting indicator opened when the daily gacha query was sent.
        WaitingManager.getInstance().StopConnecting();

        List<DailyGachaData> gachaDatas = (List<DailyGachaData>)evt.getArgs()[0];
        // Only the first entry is read; an empty list leaves the stored time unchanged. When
        // already claimed, DateTime.MaxValue pushes the next time as far out as possible.
        if (gachaDatas.Count > 0)
        {
            if (gachaDatas[0].HasRewarded)
            {
                UIDataManager.getInstance().setDaliyGachaTime(DateTime.MaxValue);
            }
            else
            {
                UIDataManager.getInstance().setDaliyGachaTime(gachaDatas[0].GetTime);
            }
        }
    }

    [Observer(NotifyType.GamerLogin)]
    public void OnLogin(GameEvent evt)
    {
        needRefresh = true;
    }

    [Observer(NotifyType.GamerGainVIPExp)]
    public void onGamerGainVipExp(GameEvent evt)
    {
        // The first argument is the amount gained; a positive gain may unlock a VIP-dependent
        // sign-in reward, so it is checked and the gamer info is requested again.
        int change = (int)evt.getArgs()[0];
        if (change > 0)
        {
           checkSigninVipReward();
            DataSender.RefreshGamerInfo();
        }
        needRefresh = true;
    }

    /// <summary>
    /// Asks the server to sign again when today's sign reward has a VIP-gated second claim the
    /// player now qualifies for.
    /// </summary>
    void checkSigninVipReward()
    {
        int signDay = LocalCache.Gamer.ContinueSignDay;

        List<RewardSource> allSignSources = (List<RewardSource>)SourceCache<RewardSource>.GetSourceList();

        // Narrows the cached reward sources to sign rewards, then picks the one whose CompareValue
        // equals the current streak day.
        allSignSources = allSignSources.FindAll(r => (r.Type == RewardType.Sign));

        RewardSource sign = allSignSources.Find(r => (r.CompareValue == signDay));

        if (sign != null)
        {
            // A positive RelatedValue makes the day worth two claims, otherwise one; e.g.
            // RelatedValue 3, one claim taken and VIP level 4 gives 1 < 2 and 4 >= 3, so a silent
            // sign request is sent.
            int rewardTime = sign != null ? (sign.RelatedValue > 0 ? 2 : 1) : 1;
            if (LocalCache.Gamer.DailySignRewardTimes < rewardTime && LocalCache.Gamer.VIPLevel >= sign.RelatedValue)
            {
                GamerQuerySign(false, false);
            }
        }
    }

    [Observer(NotifyType.GamerGainExp)]
    public void onGamerGainExp(GameEvent evt)
    {
        needRefresh = true;

        // initOpenData sends this event with 0, which only triggers a refresh; the popup and
        // unlock checks need a real gain.
        int change = (int)evt.getArgs()[0];
        if (change > 0)
        {
            // Reaching level 10 triggers a silent sign request and suppresses the pending
            // broadcast report.
            if (LocalCache.Gamer.Level == 10)
            {
                GamerQuerySign(false, true);
                UIDataManager.getInstance().setNeedReport(false);
            }
           
            // play sound level up
            AudioManager.getInstance().PlaySound(AudioConstants.SOUND_PLAYERLEVELUP, false);
           

            // Builds three "old->new" strings for level, energy and max energy, with the new value
            // in NGUI green markup. For 9 to 10 the level reads "9->10", and the old energy is
            // rebuilt by subtracting the level-up restore amount from current energy.
            int oldLevel = LocalCache.Gamer.Level - change;
            List<object> p = new List<object>();
            p.Add(oldLevel + "->[00ff00]" + LocalCache.Gamer.Level + "[-]");
            int levelUpRecoveryEnergy = Calculation.Instance().GetGamerLevelUpRestoreEnergy(LocalCache.Gamer.Level - change, LocalCache.Gamer.Level);
            p.Add((LocalCache.Gamer.Energy - levelUpRecoveryEnergy) + "->[00ff00]" + LocalCache.Gamer.Energy + "[-]");
            p.Add((Calculation.Instance().GetMaxEnergy(oldLevel)) + "->[00ff00]" + Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level) + "[-]");
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainLevelUpControl", p, true, false);

            // Runs after the level-up popup is queued so a newly unlocked feature is announced
            // with it.
            checkOpenLevelUpUnlock();
        }
    }

    [Observer(NotifyType.GamerChangeEnergy)]
    public void onGamerChangeEnergy(GameEvent evt)
    {
        needRefresh = true;
    }

    [Observer(NotifyType.GamerChangeRMB)]
    public void onGamerChangeRMB(GameEvent evt)
    {
        // play sound get rmb
        AudioManager.getInstance().PlaySound(AudioConstants.SOUND_GAINRMB, false);
        needRefresh = true;
    }

    [Observer(NotifyType.GamerChangeMoney)]
    public void onGamerChangeMoney(GameEvent evt)
    {
        // play sound get money
        AudioManager.getInstance().PlaySound(AudioConstants.SOUND_GAINMONEY, false);
        needRefresh = true;
    }

    [Observer(NotifyType.GamerChangeGameValue)]
    public void onGamerChangeGameValue(GameEvent evt)
    {
        needRefresh = true;
    }

    [Observer(NotifyType.GamerBuyMoney)]
    public void onGamerBuyMoney(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        needRefresh = true;
    }

    [Observer(NotifyType.GamerSign)]
    public void signOver(GameEvent evt)
    {
        // Ends the waiting state opened by GamerQuerySign once the server confirms the sign.
        WaitingManager.getInstance().StopConnecting();

        signDay = LocalCache.Gamer.ContinueSignDay;

        // Looks up the reward for the new streak day; the reward box takes values, items, a null
        // slot, 0 and the button text, in that position order.
        RewardSource source = ItemHelper.getRewardSource(RewardType.Sign, signDay);

        List<object> p = new List<object>();
        p.Add(source.RewardValueList);
        p.Add(source.RewardItemRewardList);
        p.Add(null);
        p.Add(0);
        p.Add(TxtConstants.TXT_GET);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", p, true, true);
    }


    /// <summary>
    /// Pushes the sign-in menu with SigninClose as its close callback, which re-enables the
    /// broadcast report.
    /// </summary>
    private void openSignin(object arg)
    {
        List<object> p = new List<object>();
        p.Add(0);
        p.Add(new OnEvent(SigninClose));

        signinMrg = (UISigninManager)MainUIManager.getInstence().pushWindows("prefabs/menuControl/signinMenuControl", p);
    }

    private void SigninClose(object arg)
    {
        isShowReport = true;
    }

    public void refreshUserData()
    {
        // Redraws every top-bar label from the cached gamer, so it can be called any number of
        // times.
        village.setPlayerLv("" + LocalCache.Gamer.Level);
        
        village.setGem("" + LocalCache.Gamer.RMB);

        // The experience bar shows progress inside the current level: with thresholds 1000 for
        // this level and 1500 for the next and 1200 exp, it shows 200 of 500.
        int nextLevelExp = Calculation.Instance().GetLevelExp(LocalCache.Gamer.Level + 1, ExpType.Gamer,null,100);
        int currentLevelExp = Calculation.Instance().GetLevelExp(LocalCache.Gamer.Level, ExpType.Gamer,null,100);
        int currentValue = LocalCache.Gamer.Exp - currentLevelExp;
        village.setSliderValue(currentValue, nextLevelExp - currentLevelExp, 0);
        // Silver is the Money entry of the value list; a missing entry is shown as 0.
        GameValue gv = LocalCache.Gamer.ValueList.Find(p => p.Type == GameValueType.Money);
        int silver = 0;
        if(gv != null)
        {
            silver = gv.Value;
        }
        village.setSilver("" + silver);
        village.setSliderValue(LocalCache.Gamer.Energy, LocalCache.Gamer.MaxEnergy, 1);


        // Energy above the cached maximum is wrapped in NGUI color markup to draw it green.
        if (LocalCache.Gamer.Energy > LocalCache.Gamer.MaxEnergy)
        {
            village.setPhysicalPower("[00ff00]" + LocalCache.Gamer.Energy + "[-]/" + LocalCache.Gamer.MaxEnergy);
        }
        else
        {
            village.setPhysicalPower(LocalCache.Gamer.Energy + "/" + LocalCache.Gamer.MaxEnergy);
        }
        village.setUserName(LocalCache.Gamer.Name);
        village.setVIPLv("VIP" + LocalCache.Gamer.VIPLevel);

        // Unlocks the per-second energy timer in Update.
        MenuLoaded = true;
    }

    /// <summary>
    /// Runs the first-entry sequence for the main scene: sounds, announcements, the tick helper,
    /// head loading, data queries for caches still empty, then at most a chain of unlock,
    /// free-shop, broadcast and intro popups.
    /// </summary>
    public void initOpenData()
    {
        AudioManager.getInstance().PlaySound(AudioConstants.SOUND_ENTERGAME, false);

        //show broadcast
        isShowReport = true;

        // The VIP sign check only runs when TimeUtil reports no sign is needed today.
        if(!TimeUtil.checkNeedSign())
        {
             checkSigninVipReward();
        }

        UIAnnouncementManager announcement = village.AnnouncementBar.GetComponent<UIAnnouncementManager>();
        // Text-type announcements are filtered out here and in both announcement observers.
        announcement.setAnnouncement(LocalCache.AnnouncementList.FindAll(a => a.Type != AnnouncementType.Text).ToList());

        // Creates a new scene object carrying MainTickManager; it is not kept in a field.
        GameObject mainTickHelper = new GameObject();
        mainTickHelper.AddComponent<MainTickManager>();

        DataSender.Tick();

        LoadHead();

        // A zero-gain experience event only sets needRefresh in onGamerGainExp, forcing a redraw
        // of the bars.
        GameEvent payEvent = new GameEvent();
        payEvent.addArgs(0);
        payEvent.addArgs(0);
        ClientNotifier.Instance().NotifyAll(NotifyType.GamerGainExp, payEvent);


        // Each query is sent only when its local cache is still empty or uninitialised, to avoid
        // refetching on re-entry.
        if(LocalCache.Gamer.GachaList.Count <= 0)
        {
            DataSender.QueryGachaList();
        }

        DataSender.QuerySpecialActivity(-1);

        if(!LocalCache.Gamer.mailInit)
        {
            DataSender.QueryMailList();
        }

        if(LocalCache.Gamer.HeroWikiList.Count <= 0)
        {
            DataSender.QueryHeroWikiList();
        }

        DataSender.QueryGacha(GamerHelper.getGachaSPActivityID());

        if (LocalCache.Gamer.BlackList.Count <= 0)
        {
            DataSender.QueryBlackList();
        }
        //show level up unlock
        if (UIDataManager.getInstance().checkNeedLevelupUnlock())
        {
            // When the unlock popup is shown, the free-shop popup is cancelled so both do not open
            // at once; the unlock check flag is cleared either way.
            if (checkOpenLevelUpUnlock())
            {
                UIDataManager.getInstance().setFreeShopComing(false);
            }
            UIDataManager.getInstance().setNeedCheckLevelupUnlock(false);
        }

        //show free shop
        if (UIDataManager.getInstance().isFreeShopComing())
        {
            UIDataManager.getInstance().setFreeShopComing(false);
            openShopMaster();
        }

        // The broadcast and the intro run only when no other window is open; the intro condition
        // is read again after the broadcast step.
        if(MainUIManager.getInstence().isNothingOpened())
        {
             checkAndOpenBroadCast();
        }

        if (MainUIManager.getInstence().isNothingOpened())
        {
            GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.MAIN_SCENE);
        }

    }
    /// <summary>
    /// Shows the level-up unlock popup only after the main intro step is finished and GamerHelper
    /// reports an unlock; returns whether the popup was created.
    /// </summary>
    public bool checkOpenLevelUpUnlock()
    {
        if (GameManager.getInstance().introductionManager.IsMainStepFinished())
        {
            DeblockSource ds = GamerHelper.checkLevelUpUnlock();
            if (ds != null)
            {
                List<object> p = new List<object>();
                p.Add(ds);
                MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainLevelUpUnlockControl", p, true, false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// needShow is stored for the sign-in flow; the result comes back through the GamerSign
    /// notification, where signOver closes the waiting indicator.
    /// </summary>
    public void GamerQuerySign(bool needShow,bool isForce = false)
    {
        needShowSignin = needShow;
        WaitingManager.getInstance().StartConnecting();
       
        DataSender.Sign();
    }

    [Observer(NotifyType.FormationUpdate)]
    public void updateHeroHead(GameEvent evt)
    {
        // Before the head prefab has loaded heroItems is still null, so updates are ignored;
        // afterwards initHead runs after a 0.1 s Invoke delay.
        if(isHeadLoaded)
        {
            Invoke("initHead", 0.1f);
        }
    }

    private void LoadHead()
    {
        // Falls back to the scene object named "Anchor center" when no anchor has been assigned
        // yet.
        if (anchor == null)
        {
            anchor = GameObject.Find("Anchor center").transform;
        }

        string[] HERO_ATLAYS = new string[] { HEROITEM_PREFAB };
        // hero ui list
        UIManager.getInstance().openUI(HERO_ATLAYS, this.onOpenCompleted, new OnInstantiateOver[] { this.onHeroItemInstantiated }, anchor, true);
    }

    private void onOpenCompleted(object arg)
    {
    }

    /// <summary>
    /// Called once the head template is instantiated: it keeps the template's prefab array, builds
    /// the player head, closes the template and marks the head as loaded.
    /// </summary>
    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = heroItem.GetComponent<HeroHeadPrefab>();

            heroItems = heroList.atlasPrefab;

            initHead();
            heroList.close();

            isHeadLoaded = true;
        }
    }

    private void initHead()
    {
        if (village != null)
        {
            // The head is instantiated only once; later calls just refresh the existing one.
            if (playerHead == null)
            {
                // create hero item
                playerHead = UnityEngine.Object.Instantiate(heroItems[0]) as GameObject;

                village.setIcon(playerHead);
              
            }
            // show hero head
            if (playerHead != null)
            {
                HeroHeadComponent headScript = playerHead.GetComponent<HeroHeadComponent>();
                // Shows the leader of the formation at position HeroA.
                HeroContainer hc = HeroHelper.GetHeroListLeader(LocalCache.Gamer,(int)Position.HeroA);
                headScript.setHeadWithArgs(hc, null);

                //disable headIcon collider
                playerHead.collider.enabled = false;
                // adjust depth
                headScript.headIcon.GetComponent<UISprite>().depth =
                    playerHead.transform.parent.GetComponent<UIWidget>().depth + 4;
            }
        }

    }

    // register top bar click event

    private void menuCreateQuest(object arg)
    {
        // The quest window takes a tab index: 0 here, 1 for the daily quests below.
        List<object> p = new List<object>();
        p.Add(0);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/questMenuControl", p);

        village.updateMenulist(MENULIST_QUEST);
    }

    private void menuCreateDailyQuest(object arg)
    {
        List<object> p = new List<object>();
        p.Add(1);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/questMenuControl", p);

        village.updateMenulist(MENULIST_QUEST);
    }
    private void menuCreateBroadCast(object arg)
    {
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainReportControl", null, false, false);
    }

    private void menuCreateSignin(object arg)
    {
        List<object> p = new List<object>();
        p.Add(0);
        p.Add(null);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/signinMenuControl", p);
    }

    private void menuCreateActiveSP(object arg)
    {
        List<object> p = new List<object>();
        p.Add(0);
        p.Add(null);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/UIActiveSPMenuControl", p);
    }


    private void menuCreateActiveSPOpenMenu(object arg)
    {
        List<object> p = new List<object>();
        p.Add(0);
        p.Add(null);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/UIActiveSPOpenControl", p);
    }

    private void menuCreateActiveGachaMenu(object arg)
    {
        
        // Passes the click argument straight through as the window parameter.
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/UIActivityGachaControl", arg);
    }

    private void menuCreateChatMenu(object arg)
    {
        
        MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainChatControl", null, false, false);
    }

    public void menuCreateTower(object arg)
    {
        // A tower that has already been set up opens the level list; otherwise the difficulty
        // selection opens first.
        if (LocalCache.Gamer.TowerData.HasInit)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerLevelControl", arg);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerDifficultControl", arg);
        }
    }

    private void menuCreateReward(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/signinMenuControl", null);
    }

    private void menuCreateLegend(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/UIBattleLegendControl", null);
    }

    private void menuCreateArena(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/arenaMenuControl", null);

        village.updateMenulist(MENULIST_ARENA);
    }

    private void menuCreateShop(object arg)
    {
        List<object> p = new List<object>();
        // Shop popups take a string tab index; this passes "0", while the free, arena and tower
        // shops below pass "1", "3" and "4".
        p.Add("" + 0);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", p, false, false);
    }

    private void menuCreateMessage(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/MessageMenuControl", null);
    }

    private void menuBackHome(object arg)
    {
        // Pops windows with an empty name, then highlights the home entry.
        MainUIManager.getInstence().popWindows(string.Empty, null, true);
        village.updateMenulist(MENULIST_HOME);
    }

    private void menuCreateHeroFusion(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFusionMenuControl", null);
    }

    private void menuCreateHeroChip(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/HeroFragmentListControl", null);
    }

    private void menuCreateHeroEnter(object arg)
    {

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", null);
        // update select highlight
        village.updateMenulist(MENULIST_HERO);
    }

    private void menuCreateItemEnter(object arg) 
    {

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipListMenuControl", null);

       
    }

    private void menuCreateFormationEnter(object arg)
    {
        // The formation window takes five positional arguments; only index 2 (true) and index 3
        // (1) are set.
        object[] p = new object[]{ null,null,true,1,null};

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl", p);

    }

    private void onFormationConfirm(object arg)
    {
    }

    public void menuCreateChallenge(object arg)
    {
       
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/activeBattleMenuControl", null);
    }

    public void menuCreateBattle(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/battleMenuControl", null);
    }

    private void menuCreateGacha(object arg)
    {

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroGachaMenuControl", null);
        village.updateMenulist(MENULIST_GACHA);
    }

    private void OnPhySliderClick(object arg)
    {
        
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainEnergyControl", null,false,false);
    }

    private void OnBuyEnergyClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(onBuyEnergyDone));
        p.Add(new OnEvent(onVipClick));
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainBuyEnergyControl", p, false, false);
    }

    private void onBuyEnergyDone(object arg)
    {
        // The cost depends on how many times energy has been bought today; once that count reaches
        // the VIP level's daily limit, a message is shown and nothing is sent, e.g. 3 bought with
        // a limit of 3.
        int time = LocalCache.Gamer.DailyBuyEnergyTimes;
        int cost = Calculation.Instance().GetDailyBuyEnergyCost(time);
        if (LocalCache.Gamer.DailyBuyEnergyTimes >=
            Calculation.Instance().GetDailyBuyEnergyTimes(LocalCache.Gamer.VIPLevel))
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_FULLTIMES"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            return;
        }

        // The spend is logged to statistics before the RMB balance is checked.
        StatisticTools.CostVirtualCurrency("buyEnergy", cost, LocalCache.Gamer.RMB - cost, GameValueType.RMB);

        if (checkHaveEnoughResource(cost, GameValueType.RMB))
        {
            DataSender.BuyEnergy();
        }


    }
    public void onVipClick(object arg)
    {
        List<object> p = new List<object>();
        // The charge popup takes a string tab index: "1" here, "0" for OnChargeClick, "2" for
        // OnBuyGemClick.
        p.Add("" + 1);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopChargeControl", p, false, false);
    }

    public void OnChargeClick(object arg)
    {

        List<object> p = new List<object>();
        p.Add("" + 0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopChargeControl", p, false, false);
    }

   
    public void OnBuyGemClick(object arg)
    {

        List<object> p = new List<object>();
        p.Add("" + 2);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopChargeControl", p, false, false);
    }

    public void OnBuyMoneyClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(onBuyMoneyDone));
        p.Add(new OnEvent(onVipClick));
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainBuyMoneyControl", p, false, false);
    }

    /// <summary>
    /// Opens the get-reward popup with a fixed Wine value.
    /// </summary>
    private void OnGetRewardClick(object arg)
    {
        GameValue gameValue = new GameValue();
        gameValue.Type = GameValueType.Wine;
        gameValue.Value = 112;

        List<object> p = new List<object>();
        p.Add(gameValue);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainGetRewardControl", p, false, false);
    }

    private void OnPlayerInfoClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(OnNickNameClick));

        // The popup reference is kept so a later name change can refresh its display.
        PopPlayerInfo =
            (PopMainPlayerInfoManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainPlayerInfoControl", p, false, false);
    }

    public void OnNickNameClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(OnNickNameDone));
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainNickNameControl", p, false, false);
    }

    /// <summary>
    /// Validates the entered name and stores it in nickName for the later send; null input is
    /// ignored.
    /// </summary>
    private void OnNickNameDone(object arg)
    {
        if (arg != null)
        {
            string name = (string)arg;
            int nameLengh = TextUtil.getStringLength(name);
            // Names may only contain ASCII letters, digits, underscores and the character range
            // written in the pattern; an empty name skips the pattern test and goes on to the
            // length check.
            Regex reg = new Regex("^[A-Za-z0-9_一-龥]+$");
            if (name != string.Empty && !reg.IsMatch(name))
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMESENSITIVEH"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                return;
            }
            if (name.Contains("\n") || name.Contains("\r"))
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMESENSITIVEH"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                return;
            }

            // Length is measured with TextUtil.getStringLength and must be between 2 and 10
            // inclusive.
            if (nameLengh >= 2 && nameLengh <= 10)
            {
                nickName = name;
                OnNickNameCheckClick(null);
            }
            else
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMELENGTH"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            }
        }

    }

    private void OnNickNameCheckClick(object arg)
    {
        // While ModifyNameTimes is above zero, the change goes through a paid confirm popup
        // costing CostGamerChangeName; otherwise it is sent directly.
        if (LocalCache.Gamer.ModifyNameTimes > 0)
        {
            List<object> p = new List<object>();
            p.Add(new OnEvent(checkChangeName));
            p.Add("" + GlobalVar.CostGamerChangeName);
            p.Add(TxtConstants.TXT_CHANGENAME);
            p.Add(2);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl", p, false, false);
        }
        else
        {
            OnNickNameChange(null);
        }
    }

    void checkChangeName(object arg)
    {
        // Stops when the gamer lacks the RMB; checkHaveEnoughResource has then already shown the
        // shortage message.
        if (!checkHaveEnoughResource(GlobalVar.CostGamerChangeName, GameValueType.RMB))
        {
            return;
        }

        OnNickNameChange(null);
    }
    private void OnNickNameChange(object arg)
    {
        // Sends the name stored by OnNickNameDone; the result arrives as GamerChangeName.
        DataSender.ChangeName(nickName);
    }

    [Observer(NotifyType.GamerChangeName)]
    public void GamerChangeNameDone(GameEvent evt)
    {
        village.setUserName(LocalCache.Gamer.Name);

        if (PopPlayerInfo != null)
        {
            PopPlayerInfo.refreshName();
        }
    }

    private void onBuyMoneyDone(object arg)
    {
        // Mirrors onBuyEnergyDone but for money, and also opens the waiting indicator that
        // onGamerBuyMoney closes.
        int time = LocalCache.Gamer.DailyBuyMoneyTimes;
        int cost = Calculation.Instance().GetDailyBuyMoneyCost(time);
        if (LocalCache.Gamer.DailyBuyMoneyTimes >=
            Calculation.Instance().GetDailyBuyMoneyTimes(LocalCache.Gamer.VIPLevel))
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_FULLTIMES"), TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            return;
        }

         StatisticTools.CostVirtualCurrency("buyMoney", cost, LocalCache.Gamer.RMB - cost, GameValueType.RMB);

         if (checkHaveEnoughResource(cost, GameValueType.RMB))
         {
             WaitingManager.getInstance().StartConnecting();
             DataSender.BuyMoney();
         }
    }



    private void OnActiveQuestClick(object arg)
    {

        MainUIManager.getInstence().pushWindows("prefabs/menucontrol/PopActiveControl", null);
    }

    private void OnSettingClick(object arg)
    {
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainSettingControl", null,false,false);
    }


    public void OnArenaRankClick(object arg)
    {
        // The rank popup opens from QueryRankDone once the server answers with ArenaRankUpdate.
        WaitingManager.getInstance().StartConnecting();
        COTK.Controllers.DataSender.QueryArenaRank();
    }

    public void OnChargeRankClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(onRankItemClick));
        p.Add(null);
        // The arena rank popup takes a callback, a gamer list and a type tag; this passes no list
        // and tag 3, the limited gacha ranking tag 4, and QueryRankDone a list and no tag.
        p.Add(3);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRankControl", p, false, false);
    }

    public void OnLimitGachaRankClick(object arg)
    {
        List<object> p = new List<object>();
        p.Add(new OnEvent(onRankItemClick));
        p.Add(null);
        p.Add(4);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRankControl", p, false, false);
    }

    [Observer(NotifyType.ArenaRankUpdate)]
    public void QueryRankDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        // Sorts a copy, so the cached rank list keeps its order.
        List<ArenaGamerDisplay> rankGamerList = new List<ArenaGamerDisplay>(LocalCache.ArenaRankList);
        rankGamerList.Sort(new SortComparator<ArenaGamerDisplay, int>(gamer => gamer.Rank, false));

        List<object> p = new List<object>();
        p.Add(new OnEvent(onRankItemClick));
        p.Add(rankGamerList);
        p.Add(null);
       
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRankControl", p, false, false);


    }

    /// <summary>
    /// Expects a list of gamer, string and int, in that order; it is repacked as the five arguments
    /// of the rival popup.
    /// </summary>
    private void onRankItemClick(object arg)
    {
        if (arg == null)
        {
            return;
        }
        List<object> param = (List<object>)arg;
        ArenaGamerDisplay gamer = (ArenaGamerDisplay)param[0];
        string withObj = (string)param[1];
        int rankTag = (int)param[2];
        List<object> p = new List<object>();
        p.Add(gamer);
        p.Add(null);
        p.Add(false);
        p.Add(withObj);
        p.Add(rankTag);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRivalControl", p, false, false);
       
    }

    public void OpenRightMenu()
    {
        if (village != null)
        {
            // Only opens the right menu; when it is already open nothing changes.
            UIPullPushControl uipc = village.RightMenu.GetComponent<UIPullPushControl>();
            if (!uipc.isOpened())
            {
                uipc.onPullPushClick();
            }
        }
    }

    public void setAllVisiable(bool isVisiable)
    {
        if (village != null)
        {
            NGUItools.ShowGameObject(village.gameObject, isVisiable, 0f);
        }
    }

    public void setHeadBarVisiable(bool isVisiable)
    {
        if (village != null)
        {
            NGUItools.ShowGameObject(village.HeadBar, isVisiable, 0f);
        }
    }

    public void setTopBarVisiable(bool isVisiable)
    {
        if (village != null)
        {
            NGUItools.ShowGameObject(village.topBar, isVisiable, 0f);
        }
    }

    public void setOtherBarVisiable(bool isVisiable)
    {
        if (village != null)
        {
            NGUItools.ShowGameObject(village.LeftBar, isVisiable, 0f);
            NGUItools.ShowGameObject(village.RightTopBar, isVisiable, 0f);
            NGUItools.ShowGameObject(village.LeftBottomBar, isVisiable, 0f);
            NGUItools.ShowGameObject(village.RightBottomBar, isVisiable, 0f);
        }
    }

    /// <summary>
    /// Looks up the balance for the given type, treating a missing entry as 0; cost &lt;= balance
    /// returns true, e.g. cost 50 with 30 held returns false.
    /// </summary>
    public bool checkHaveEnoughResource(int cost,GameValueType type,bool openHint = true)
    {
        GameValue gv = LocalCache.Gamer.ValueList.Find(p => p.Type == type);
        int currentValue = 0;
        if (gv != null)
        {
           currentValue = gv.Value;
        }
        if (cost <= currentValue)
        {
            return true;
        }
        // A shortage always shows a message; with openHint set, Money and RMB shortages get a
        // confirm callback leading to the matching purchase popup, and other types get none.
        msgBoxDelegate mbd = null;
        if (openHint)
        {
            if (type == GameValueType.Money)
            {
                mbd = ToBuyMoney;
            }
            else if (type == GameValueType.RMB)
            {
                mbd = ToBuyGem;
            }
        }

        MessageBoxManager.getInstance().Choose(TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, LanguageCache.Get(type.ToString()) + TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, TxtConstants.TXT_YES, TxtConstants.TXT_NO, mbd, null, null, 1, null, null);

        return false;
    }

    private void ToBuyMoney(object[] arg)
    {
        OnBuyMoneyClick(null);
    }

    private void ToBuyGem(object[] arg)
    {
        OnBuyGemClick(null);
    }

    /// <summary>
    /// Room is judged for one more hero, e.g. 100 heroes and 100 slots gives 101 &gt; 100. A full
    /// roster opens a popup offering to buy slots, fuse, sell or view heroes.
    /// </summary>
    public bool checkHaveEnoughHeroRoom(int needRoom = 0,GameObject windowBG = null)
    {
        if (LocalCache.Gamer.HeroList.Count+1 > LocalCache.Gamer.MaxHeroSlotNumber)
        {
            List<object> p = new List<object>();
            p.Add(new OnEvent(ToBuyHeroRoom));
            p.Add(new OnEvent(ToFusion));
            p.Add(new OnEvent(ToSellHero));
            p.Add(new OnEvent(ToHero));
            p.Add(windowBG);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainHeroFullControl", p, false, false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Refuses a purchase that would take the slot count past the VIP level's cap, e.g. 95 + 5 &gt;
    /// 95. At the top VIP level only a notice is shown; below it the notice offers the gem
    /// purchase.
    /// </summary>
    public bool checkCanBuyHeroRoom(int num)
    {
        if (LocalCache.Gamer.MaxHeroSlotNumber + num > Calculation.Instance().GetMaxHeroSlotNumber(LocalCache.Gamer.VIPLevel))
        {
            if (LocalCache.Gamer.VIPLevel >= GlobalVar.MaxVIPLevel)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_SLOTMAX, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            }
            else
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_SLOTVIPMAX, TxtConstants.TXT_YES, TxtConstants.TXT_NO, ToBuyGem, null, null, 1, null, null);
            }

            return false;
        }
        return true;
    }

    public void onBuyHeroRoomClick(object arg)
    {
        // Buys 5 slots; without a usable capacity coupon it offers a 50-RMB purchase, otherwise it
        // asks whether to spend one coupon.
        Item coupon = ItemHelper.getCapacityCoupon(LocalCache.Gamer);

        if (!checkCanBuyHeroRoom(5))
        {
            return;
        }

        if (coupon == null || coupon.Number <= 0)
        {
            List<object> p = new List<object>();
            p.Add(new OnEvent(onBuyHeroRoomSenderClick));
            p.Add("" + 50);
            p.Add(TxtConstants.TXT_BUYSLOT);
            p.Add(2);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl", p, false, false);
        }
        else
        {
            // The confirm message carries the coupon and the count 1 through to
            // toUseCouponBuyCapacity.
            object[] msg = new object[2];
            msg[0] = coupon;
            msg[1] = 1;
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_USECOUPONBYCAPACITY, TxtConstants.TXT_YES, TxtConstants.TXT_NO, toUseCouponBuyCapacity, null, msg, 0, null, null);
        }

    }

    private void toUseCouponBuyCapacity(object[] args)
    {
        Item coupon = (Item)args[0];
        // A consumable coupon is used as an item; otherwise the slot purchase request is sent.
        if (coupon.Data.IsConsumable)
        {
            //careful this callback
            WaitingManager.getInstance().StartConnecting();
            DataSender.UseItem(coupon, 1, string.Empty);
        }
        else
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.BuyHeroSlot();
        }
    }

    private void onBuyHeroRoomSenderClick(object args)
    {
        // Checks the same 50 RMB shown in the purchase prompt before sending.
        if (checkHaveEnoughResource(50, GameValueType.RMB))
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.BuyHeroSlot();
        }
    }

    [Observer(NotifyType.HeroBuyCapacity)]
    public void HeroBuyCapacity(GameEvent evt)
    {
        // Closes the waiting indicator opened by either slot-purchase path.
        WaitingManager.getInstance().StopConnecting();
    }

    private void ToBuyHeroRoom(object arg)
    {
        onBuyHeroRoomClick(null);
    }

    public void ToFusion(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFusionMenuControl", arg);
    }

    private void ToHero(object arg)
    {
        HeroInfoListManager uiHeroListMrg = (HeroInfoListManager)MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", arg); 
    }
    private void ToSellHero(object arg)
    {
        HeroInfoListManager uiHeroListMrg = (HeroInfoListManager)MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", arg); 
        // Same window as ToHero, then switched to menu 1.
        uiHeroListMrg.setMenu(1);

    }

    public bool checkHaveEnoughEnergy(int cost)
    {
        // Fails when spending the cost would take energy below zero, and offers the buy-energy
        // popup.
        if (LocalCache.Gamer.Energy - cost < 0)
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_NOT_ENOUGH_ENERGY, TxtConstants.TXT_YES, TxtConstants.TXT_NO, ToBuyEnergy, null, null, 1, null, null);
            return false;
        }
        return true;
    }

    private void ToBuyEnergy(object[] arg)
    {
        OnBuyEnergyClick(null);
    }

    [Observer(NotifyType.Announcement)]
    public void NewAnnouncement(GameEvent evt)
    {
        Announcement a = (Announcement)evt.getArgs()[0];
        if (a.Type == AnnouncementType.Text)
        {
            return;
        }
        UIAnnouncementManager announcement = village.AnnouncementBar.GetComponent<UIAnnouncementManager>();
        announcement.addAnnouncement(a);
    }

    [Observer(NotifyType.AnnouncementListUpdate)]
    public void AnnouncementUpdate(GameEvent evt)
    {
        
        UIAnnouncementManager announcement = village.AnnouncementBar.GetComponent<UIAnnouncementManager>();
        announcement.setAnnouncement( LocalCache.AnnouncementList.FindAll(a=>a.Type !=AnnouncementType.Text).ToList());
    }


    public void checkAndOpenBroadCast()
    {
        // Only shows after initOpenData or the sign-in close has enabled it; the report also needs
        // a pending flag and a finished main intro step, and the flag is cleared so it shows once.
        if(!isShowReport)
        {
            return;
        }
        //show broadcast

        if(UIDataManager.getInstance().isNeedReport() && GameManager.getInstance().introductionManager.IsMainStepFinished())
        {
            menuCreateBroadCast(null);

            UIDataManager.getInstance().setNeedReport(false);
        }
    }

    private bool isShopMasterOpened = false;

    public void openShopMaster()
    {

        // Guards against opening the shop master popup more than once; the flag is never reset, so
        // it opens at most once per instance.
        if (isShopMasterOpened)
        {
            return;
        }
 
        isShopMasterOpened = true;
  
        List<object> p = new List<object>();
        p.Add(new OnEvent(onEnterFreeShop));

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMasterControl", p, true, false);
    }

    void onEnterFreeShop(object arg)
    {
        
        List<object> p = new List<object>();
        p.Add("" + 1);
        
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", p, false, false);
    }

    public void onEnterArenaShop(object arg)
    {

        List<object> p = new List<object>();
        p.Add("" + 3);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", p, false, false);
    }

    public void onEnterTowerShop(object arg)
    {

        List<object> p = new List<object>();
        p.Add("" + 4);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", p, false, false);
    }

    public PopSubInfoManager openSubInfo(string name, string desc,GameObject root)
    {
        List<object> p = new List<object>();
        p.Add(name);
        p.Add(desc);
        p.Add(root);

        PopSubInfoManager uipl = (PopSubInfoManager)MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopSubInfoControl", p, false, false);

        return uipl;
    }

    [Observer(NotifyType.SpecialActivityUpdate)]
    public void updateSpReward(GameEvent evt)
    {

        // The open-server menu is shown when any activity in the group is open; the limited gacha
        // menu depends on its own single activity. The grid is then repositioned so the shown
        // items close up.
        List<int> actIDs = GamerHelper.getSPOpenActivityIDGroup();
        bool openSerShow = false;
        for(int i=0;i<actIDs.Count;i++)
        {
            if (GamerHelper.checkSpecialActivityisOpen(actIDs[i]))
            {
                openSerShow = true;
                break;
            }
        }
        showOpenSerMenu(openSerShow);

        int actID = GamerHelper.getSPLimitGachaID();
         openSerShow = false;

        if (GamerHelper.checkSpecialActivityisOpen(actID))
        {
            openSerShow = true;
        }
        showLimitGachaMenu(openSerShow);

        village.activityGrid.repositionNow = true;

    }

    public void showOpenSerMenu(bool isShow)
    {
        // SetActive is called only when the state actually changes.
        if (isShow)
        {
            if (!village.MenuOpenServer.active)
            {
                village.MenuOpenServer.SetActive(true);
               
            }
        }
        else
        {
            if (village.MenuOpenServer.active)
            {
                village.MenuOpenServer.SetActive(false);
            }
        }
      
    }

    public void showLimitGachaMenu(bool isShow)
    {
        if (isShow)
        {
            if (!village.MenuLimitGacha.active)
            {
                village.MenuLimitGacha.SetActive(true);
                
            }
        }
        else
        {
            if (village.MenuLimitGacha.active)
            {
                village.MenuLimitGacha.SetActive(false);
            }
        }

    }

    [Observer(NotifyType.WhisperListUpdate)]
    public void QueryWhisperDone(GameEvent evt)
    {
        // Forwards the update to whisper-list listeners, and seeds the last private chat when no
        // last message is recorded yet.
        ClientNotifier.Instance().NotifyAll(NotifyType.WhisperListCheckerUpdate, null);

        if (UIDataManager.getInstance().getLastChatMessage()==null)
        {
            UIDataManager.getInstance().updateLastPrivateChat();
        }
    }
}
