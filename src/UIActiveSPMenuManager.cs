/*
 * Runs a five-tab special-activity window built with Unity and NGUI: continuous login, daily
 * gacha, cumulative charge, rank, and a reward overview. open binds this instance to
 * ClientNotifier and asks UIManager to build the prefab. onInstantiated wires the menu's buttons
 * to the handlers here and sets MenuLoaded, and onOpenCompleted returns pooled icons and sends a
 * query for all special activities. Pages are not drawn inside click or server handlers: those set
 * needRefresh, and Update then calls initTabView, which frees pooled children and redraws the
 * current tab. Request handlers start WaitingManager and call DataSender, and the [Observer]
 * methods stop waiting when replies arrive. destory undoes the binding, returns pooled objects and
 * finally runs the optional close callback.
 */
using COTK.Controllers;
using COTK;
using COTK.Utils;
using model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using utils;

/**
 * UIActiveSPMenu 的管理
 */
public class UIActiveSPMenuManager : NUIManager
{
    /// <summary>
    /// Name of the prefab that open passes to UIManager.openUI.
    /// </summary>
    protected const string UI_PREFAB = "UIActiveSPMenu"; // 界面主菜单prefab的名字

    /// <summary>
    /// Tab indices. They are used as indices for menu.showMenu and menu.tabButton, and as the
    /// argument to GamerHelper.getSPActivityID. Tabs 0 to 3 are the slots that updateActivityOpen
    /// and getFirstActivityOpen scan. TAB_REWARD is the fallback and is never checked against an
    /// activity.
    /// </summary>
    protected const int TAB_LOGIN = 0; //连续登陆的TAB
    protected const int TAB_GACHA = 1; //每日扭蛋的TAB
    protected const int TAB_CHARGE = 2; //累计充值的TAB
    protected const int TAB_RANK = 3; //排行的TAB
    protected const int TAB_REWARD = 4; //登录反馈的TAB

    protected const int REWARDITEM_BUTTONGET = 0; // 领取按钮
    protected const int REWARDITEM_IMGBG = 1; // 条目背景按钮
    
    /// <summary>
    /// Root instance of the prefab, stored by onInstantiated.
    /// </summary>
    protected GameObject window; // 主窗口

    /// <summary>
    /// Null until onInstantiated runs. Most methods guard on it; Update relies on MenuLoaded
    /// instead.
    /// </summary>
    protected UIActiveSPMenu menu; // 界面菜单组件

    /// <summary>
    /// Closed in destory when it is set.
    /// </summary>
    protected PopIconMessagePanel iconBox; // 领取奖励的弹框

    /// <summary>
    /// Taken from menu.getBagIcon() in initReward. transToReward picks atlases from its atlasPrefab
    /// list.
    /// </summary>
    protected RewardBagIconPrefab bagIcon; // 福袋图库

    private int frameCount = -1;

    /// <summary>
    /// Set by tab switches and by the server-reply observers, and consumed once per frame by
    /// Update. Several events in one frame therefore cause a single initTabView rebuild.
    /// </summary>
    protected bool needRefresh; // 需要刷新
    /// <summary>
    /// Becomes true in onInstantiated. Until then, Update does nothing.
    /// </summary>
    protected bool MenuLoaded;
    /// <summary>
    /// Reset to -1 by getRewardDone after a reward popup is shown.
    /// </summary>
    private int rewardCurrentID = -1; // 单独领取奖励的ID

    /// <summary>
    /// Comes from open's first argument or from a tab click. initTabView may replace it with the
    /// first open activity tab when the chosen tab's activity is closed.
    /// </summary>
    private int currentTabIndex; // 当前所在的主标签页

    private bool isLoginInited; // tab页1已经初始化过了

    private bool isGachaInited; // tab页2已经初始化过了

    private bool isChargeInited; // tab页3已经初始化过了

    private bool isRewardInited; // tab页4已经初始化过了

    /// <summary>
    /// Time.time of the last once-per-second countdown tick in Update.
    /// </summary>
    private float lastTime;

    private GameObject activeOnlineReward;

    /// <summary>
    /// Deep copy of the pending Reward that onRewardClick found. It is null when no claim request
    /// was sent.
    /// </summary>
    private Reward rewardCurrent;

    /// <summary>
    /// Item icons created by HeroHelper.getItemObjectByReward. freeAll resets their scale and
    /// returns them to ComponentCache as EquipItemComponent, then clears the list.
    /// </summary>
    private List<GameObject> equipmentCache = new List<GameObject>();

    /// <summary>
    /// Hero heads created by HeroHelper.getHeroObjectByReward. freeAll returns them to
    /// ComponentCache as HeroHeadComponent.
    /// </summary>
    private List<GameObject> heroCache = new List<GameObject>();

    private bool isSignin = false;

    /// <summary>
    /// Destroyed in destory when it is set.
    /// </summary>
    private GameObject efx;

    /// <summary>
    /// Optional second element of open's argument list. destory invokes it with null as its final
    /// step.
    /// </summary>
    private OnEvent closeCallBack;

    /// <summary>
    /// Tab highlight effect. initTabView instantiates it once and, on every rebuild, moves it under
    /// the selected tab button. destory destroys it.
    /// </summary>
    private GameObject selectEfx;

    /// <summary>
    /// Set by initGacha while a drawn result is still unclaimed. getGachaRewardDone builds its
    /// popup from this and then clears it, so the popup appears once per claim.
    /// </summary>
    private DailyGachaData currentGachaData;

    /// <summary>
    /// 释放
    /// </summary>
    private void freeAll()
    {
        //负责处理刷新时的逻辑。
        foreach (var obj in equipmentCache)
        {
            // Scale is restored before pooling, so a reused object starts at unit scale whatever
            // parent it had.
            obj.transform.localScale = Vector3.one;
            ui.ComponentCache.GetInstance().Pool<EquipItemComponent>(obj);
        }
        equipmentCache.Clear();
        foreach (var obj in heroCache)
        {
            obj.transform.localScale = Vector3.one;
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(obj);
        }
        heroCache.Clear();
        // Only the reward icons under each charge row's objs[0] go back to cacheRoot; the rows
        // themselves stay. This relies on every charge row carrying a UIRefrence.
        for (int i = 0; i < menu.chargeGrid.transform.childCount; i++)
        {
            Transform child = menu.chargeGrid.transform.GetChild(i);
            UIRefrence itemRef = child.GetComponent<UIRefrence>();
            NGUItools.freeCacheChildern(itemRef.objs[0], menu.cacheRoot);
        }
        // Empties the gacha pool grid and the gacha result grid. The reward overview grid is freed
        // separately by initTabView and destory into cacheRewardRoot.
        NGUItools.freeCacheChildern(menu.LuckyGrid.gameObject, menu.cacheRoot);
        NGUItools.freeCacheChildern(menu.LuckyGetGrid.gameObject, menu.cacheRoot);
    }


    /// <summary>
    /// Each frame this first runs any pending rebuild. It then, at most about once a second,
    /// updates the daily gacha countdown.
    /// </summary>
    private void Update()
    {
        if (MenuLoaded)
        {
            if (needRefresh)
            {
                initTabView();
                needRefresh = false;
            }
            // lastTime starts at 0, so the first tick comes once Time.time passes 1 second. After
            // that, ticks are spaced just over a second apart.
            if (Time.time - lastTime > 1)
            {
                lastTime = Time.time;

                // DateTime.MaxValue means no claim time is stored: getRewardDone and
                // QueryGachaDone reset it to that. The countdown therefore runs only on the gacha
                // tab while QueryGachaDone has stored a pending GetTime.
                if (currentTabIndex == TAB_GACHA && UIDataManager.getInstance().getDaliyGachaTime() != DateTime.MaxValue)
                {
                    // Remaining wait is measured against server time. For example, a stored time
                    // of 12:00:30 and server time 12:00:00 give 30 seconds, shown through
                    // FormatHHDDSS with the hint visible.
                    TimeSpan nextGet = UIDataManager.getInstance().getDaliyGachaTime() - LocalCache.Server.ServerTime;
                    // Once the time has passed, the label is cleared and the hint hidden.
                    // gachaActiveGet enables the claim button; it repeats every second but only
                    // acts while the button is still disabled.
                    if (nextGet.TotalSeconds < 0)
                    {
                        menu.setGachaGetTimeTxt(string.Empty);
                        NGUItools.ShowGameObject(menu.labelGachaNextHint, false, 0);
                        gachaActiveGet();
                    }
                    else
                    {
                        menu.setGachaGetTimeTxt(TimeSpanHelpers.FormatHHDDSS(nextGet));
                        NGUItools.ShowGameObject(menu.labelGachaNextHint, true, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 模板方法: 打开窗口.
    /// </summary>
    /// <param name="arg">传递的参数</param>
    public override void open(object arg)
    {
       // Pairs with Unbind in destory. The [Observer] handlers in this class belong to the
       // instance bound here.
       COTK.ClientNotifier.Instance().Bind<UIActiveSPMenuManager>(this);
        if (arg != null)
        {
            // arg must be a List<object>. Element 0 is the tab index as a boxed int; an optional
            // element 1 is an OnEvent close callback. For example, a list holding 2 opens the
            // charge tab. Any other argument type makes the cast throw.
            List<object> allParam = (List<object>)arg;
            if (allParam[0] != null)
            {
                currentTabIndex = (int)allParam[0];
            }
            if (allParam.Count > 1 && allParam[1] != null)
            {
                closeCallBack = (OnEvent)allParam[1];
            }
        }

        // Requests the single UI_PREFAB. The created instance is handed to onInstantiated and
        // completion is reported to onOpenCompleted.
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted, new ui.OnInstantiateOver[] { onInstantiated }, anchor, true);
    }


    /// <summary>
    /// 模板方法: 销毁窗口，需要在该方法中回收资源。
    /// destroy方法的调用时机：调用open之后的下一帧.
    /// </summary>
    /// <param name="arg">传递的参数</param>
    public override void destory(object arg)
    {
        // Unbinding comes first, so replies that arrive during teardown no longer reach this
        // instance's handlers.
        COTK.ClientNotifier.Instance().Unbind<UIActiveSPMenuManager>(this);

        menu.rewardList.GetComponent<UIScrollView>().ResetPosition();
        if (this.efx != null)
        {
            GameObject.Destroy(this.efx);
        }
        if (selectEfx != null)
        {
            GameObject.Destroy(selectEfx);
        }
        // Pooled icons and overview rows are returned while menu is still open, because freeAll
        // and freeCacheChildern read grids that belong to it.
        freeAll();
        NGUItools.freeCacheChildern(menu.rewardGrid.gameObject, menu.cacheRewardRoot);
        if (iconBox != null)
        {
            iconBox.close(null);
        }
        if (menu != null)
        {
            menu.close();
        }

        // The caller's callback runs only after the popup and the menu are closed, and just before
        // this manager's GameObject is destroyed.
        if (closeCallBack != null)
        {
            closeCallBack(null);
        }
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 模板方法: 隐藏界面
    /// </summary>
    /// <param name="arg">Arg.</param>
    public override void hide(object arg)
    {
        // Closes only the menu view. The manager, its notifier binding and its pooled caches stay
        // in place.
        if (menu != null)
        {
            menu.close();
        }
    }

    /// <summary>
    /// 模板方法: 重新显示该Manager的ui.
    /// </summary>
    /// <param name="arg">传递的参数</param>
    public override void reopen(object arg)
    {
        // A null argument skips parsing in open, so the current tab and any close callback are
        // kept while the prefab is requested again.
        open(null);
    }

    /// <summary>
    /// 清空奖励页子项
    /// </summary>
    private void freeRewardCache()
    {
        if (menu != null)
        {
        }
    }

    /// <summary>
    /// 当前开启的活动颜色设置
    /// </summary>
    private void updateActivityOpen()
    {
        // Updates only the first four tab buttons. Tab i is shown with the source's Name only if
        // its activity ID matches a SpecialActivitySource and GamerHelper reports that activity
        // open. This indexes SPAIDList up to 3, so the group must hold at least four IDs.
        List<int> SPAIDList = GamerHelper.getSPActivityIDGroup();
        for (int i = 0; i < 4; i++)
        {
            // Searches the whole source list linearly on every pass of the loop.
            SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == SPAIDList[i]);
            if (sp == null)
            {
                menu.openMenu(i, false, string.Empty);
                continue;
            }

            if (!GamerHelper.checkSpecialActivityisOpen(sp.SpecialActivityID))
            {
                menu.openMenu(i, false, string.Empty);
                continue;
            }

            menu.openMenu(i, true, sp.Name);
        }
        // Repositions the tab grid so the buttons still shown are laid out again after others were
        // hidden.
        menu.btnTab.GetComponent<UIGrid>().repositionNow = true;
    }

   /// <summary>
   /// 检查对应的Tab活动是否开启
   /// </summary>
   /// <param name="index">客户端定的tab索引</param>
   /// <returns></returns>
    private bool checkActivityIsOpen(int index)
    {
        // Maps a client tab index to its activity ID and reports whether that activity is
        // currently open.
        int sid = GamerHelper.getSPActivityID(index);
        if (GamerHelper.checkSpecialActivityisOpen(sid))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取第一个开启的特殊活动的索引
    /// </summary>
    /// <returns></returns>
    private int getFirstActivityOpen()
    {
        // Scans tabs 0 to 3 in order. For example, if login is closed and gacha is open, it
        // returns 1. When none is open it returns TAB_REWARD, the overview, which needs no open
        // activity.
        List<int> SPAIDList = GamerHelper.getSPActivityIDGroup();
        for (int i = 0; i < 4; i++)
        {
            if (GamerHelper.checkSpecialActivityisOpen(SPAIDList[i]))
            {
                return i;
            }
        }
        return TAB_REWARD;
    }

    /// <summary>
    /// 初始化->排名
    /// </summary>
    private void initRank()
    {
        if (menu != null)
        {
            // The title falls back to empty when the rank tab's activity ID has no source. The
            // page's two labels get fixed rule texts from LanguageCache.
            int activityID = GamerHelper.getSPActivityID(currentTabIndex);
            SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSource(activityID);
            if (sp != null)
            {
                this.menu.setTitle(sp.Name);
            }
            else
            {
                this.menu.setTitle(string.Empty);
            }


            GameObject meuRoot = menu.getMenuRoot(currentTabIndex);
            UIRefrence uir = meuRoot.GetComponent<UIRefrence>();
            uir.objs[0].GetComponent<UILabel>().text = LanguageCache.Get("rules-activity17-title");
            uir.objs[1].GetComponent<UILabel>().text = LanguageCache.Get("rules-activity17-content");
        }
    }

    /// <summary>
    /// 初始化登陆反馈
    /// </summary>
    private void initLogin()
    {
        if (menu != null)
        {
            // ContinuousLoginDay counts from 0. The label shows nowDay + 1, so 0 is displayed as
            // "1".
            int nowDay = LocalCache.Gamer.ContinuousLoginDay; //上次签到时间
            int aID = GamerHelper.getSPActivityID(currentTabIndex);

            SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSource(aID);
            menu.setTitle(sp.Name);


            SpecialActivity d = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == aID);

            menu.setLoginContinuetTxt((nowDay + 1) + string.Empty);

            if (d != null)
            {
                // The page is drawn only when the activity exists and server time lies between its
                // start and end, both ends included. Otherwise control falls through to the
                // closed-activity branch at the bottom.
                if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(d)) <= 0)
                {
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(d)) >= 0)
                    {
                        List<SpecialActivityGroup> groupList = d.Data.GroupList;
                        int num = groupList.Count;
                        // Creates one row per group. Row i is filled from the group whose Group
                        // equals i + 1, so groups are expected to be numbered 1 to num.
                        menu.updateLoginList(num);
                        for (int i = 0; i < num; i++)
                        {
                            Transform child = menu.loginGrid.transform.GetChild(i);
                            SpecialActivityGroup g = groupList.Find(ac => ac.Group == i + 1);
                            RewardSource src = SourceCache<RewardSource>.GetSource(g.RewardID);
                            transToLoginItem(i, child, src);
                        }
                        menu.loginGrid.GetComponent<UITable>().Reposition();

                        // Caps the day at the last row. With 7 groups and nowDay 9, nowDay becomes
                        // 6: the list scrolls by 600, the sprite is "6", and the reward comes from
                        // Group 7.
                        if (nowDay >= num)
                        {
                            nowDay = num - 1; //防止超出
                        }

                        menu.loginList.GetComponent<UIScrollView>().ResetPosition();
                        // Scrolls by 100 units per completed day after the reset; for example,
                        // nowDay 3 moves the list by 300.
                        menu.loginList.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, 100 * (float)(nowDay), 0));
                        // The sprite is named by the day index, the same naming transToLoginItem
                        // uses for row icons.
                        menu.ImgLoginGet.GetComponent<UISprite>().spriteName = nowDay + string.Empty;


                        SpecialActivityGroup latest = groupList.Find(ac => ac.Group == nowDay + 1);
                        RewardSource latestSrc = SourceCache<RewardSource>.GetSource(latest.RewardID);

                        menu.LabelLoginGet.GetComponent<UILabel>().text = latestSrc.Name;


                        // The button carries the activity ID as a string, which OnGetLoginReward
                        // parses back.
                        menu.btnLoginGet.GetComponent<UIButtonMessageWithArg>().args = d.SpecialActivityID + string.Empty;
                        UIRefrence uir = menu.btnLoginGet.GetComponent<UIRefrence>();

                        //rewardList 这个列表保存了想要领取的奖励的信息，领取成功后删除，所以如果这个里面有数据就代表没有领取。
                        Reward item = LocalCache.Gamer.RewardList.Find(r => r.RewardID == latestSrc.RewardID);                        

                        //RewardHistory这个列表保存了领取记录，领取成功后添加
                        RewardHistory rebonus = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == latestSrc.RewardID);

                        // An already claimed reward leaves the button visible but grey, with the
                        // already-got text and its collider off so it cannot be clicked. Otherwise
                        // the button is coloured and clickable.
                        if (GamerHelper.checkRewardAlreadyGet(latestSrc.RewardID, true))
                        {
                            menu.btnLoginGet.SetActive(true);
                            NGUItools.SpriteChangeToGrey(menu.btnLoginGet);
                            uir.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDALREADYGET;
                            menu.btnLoginGet.collider.enabled = false;
                        }
                        else
                        {
                            menu.btnLoginGet.SetActive(true);
                            NGUItools.SpriteChangeToColor(menu.btnLoginGet, UnityEngine.Color.white);
                            uir.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
                            menu.btnLoginGet.collider.enabled = true;
                        }

                        string start = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(d));
                        string end = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(d));
                        menu.setActiveTime(start + "-" + end);

                        return;
                    }
                }
            }


            // Closed or missing activity: showMenu(-1) is passed instead of a tab index, the
            // closed hint is shown, and the time label is cleared.
            menu.showMenu(-1);
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, true, 0);
            menu.setActiveTime(string.Empty);
        }
    }

    /// <summary>
    /// 处理登录奖励
    /// </summary>
    /// <param name="arg"></param>
    private void OnGetLoginReward(object arg)
    {
        // The argument is the activity ID string set on btnLoginGet. The request also sends the
        // current ContinuousLoginDay.
        int aID = int.Parse((string)arg);
        WaitingManager.getInstance().StartConnecting();
        DataSender.GetContinuousLoginReward(aID, LocalCache.Gamer.ContinuousLoginDay);
    }

    /// <summary>
    /// 每日扭蛋领取返回数据
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.ItemListUpdate)]
    public void getGachaRewardDone(GameEvent evt)
    {
        // ItemListUpdate is ignored unless the gacha tab is showing. On that tab it ends the wait
        // and schedules a rebuild.
        if (currentTabIndex == TAB_GACHA)
        {
            WaitingManager.getInstance().StopConnecting();
            needRefresh = true;

            // Shows the claimed items only when initGacha stored an unclaimed result. The popup
            // argument layout is: value list (null here), item rewards, null, 0.
            if (currentGachaData != null)
            {
                List<Item> heros = currentGachaData.RewardList;
                List<ItemReward> showEquip = new List<ItemReward>();
                foreach (Item equip in heros)
                {
                    showEquip.Add(new ItemReward(equip));
                }
                List<object> effectArg = new List<object>();
                effectArg.Add(null);
                effectArg.Add(showEquip);
                effectArg.Add(null);
                effectArg.Add(0);
                MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", effectArg, true, false);
                // Cleared so that a later ItemListUpdate does not show the same popup again.
                currentGachaData = null;
            }
        }
    }

    /// <summary>
    /// 领取反馈
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.RewardGet)]
    public void getRewardDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        // Element 0 of the event is the claimed reward's ID. Its values and items fill the same
        // four-slot popup argument layout.
        int id = (int)evt.getArgs()[0];
        RewardSource src = SourceCache<RewardSource>.GetSource(id);

        List<object> effectArg = new List<object>();
        effectArg.Add(src.RewardValueList);
        effectArg.Add(src.RewardItemRewardList);
        effectArg.Add(null);
        effectArg.Add(0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", effectArg, true, false);

        if (currentTabIndex == TAB_GACHA)
        {
            // On the gacha tab the stored claim time is reset to MaxValue, which stops the
            // countdown in Update until a new query stores another time.
            UIDataManager.getInstance().setDaliyGachaTime(System.DateTime.MaxValue);
        }
        // Login, charge and gacha pages are rebuilt. The rank and overview tabs are not rebuilt by
        // this event.
        if (currentTabIndex == TAB_LOGIN || currentTabIndex == TAB_CHARGE || currentTabIndex == TAB_GACHA)
        {
            needRefresh = true;
        }
        rewardCurrentID = -1;
    }

    /// <summary>
    /// 登录反馈条目
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    /// <param name="src"></param>
    private void transToLoginItem(int index, Transform item, RewardSource src)
    {
        UIRefrence uir = item.GetComponent<UIRefrence>();

        // Names are split on '·' and the second segment is shown when there is one. For example,
        // "A·B" shows "B"; a name with no separator is shown whole.
        string[] des = src.Name.Split(new char[] { '·' });

        if (des.Length > 1)
        {
            uir.objs[0].GetComponent<UILabel>().text = des[1];
        }
        else
        {
            uir.objs[0].GetComponent<UILabel>().text = src.Name;
        }
        // The row's objs[1] button carries the reward ID as a string.
        uir.objs[1].GetComponent<UIButtonMessageWithArg>().args = src.RewardID + string.Empty;

        // Rows 0 to 6 use their own index as the sprite name; row 7 and every later row share
        // sprite "7".
        int imgIndex = 7;
        if (index < imgIndex)
        {
            imgIndex = index;
        }
        uir.objs[2].GetComponent<UISprite>().spriteName = imgIndex + string.Empty;
    }

    /// <summary>
    /// 每日扭蛋初始化完毕
    /// </summary>
    /// <param name="gachaData"></param>
    private void initGacha(DailyGachaData gachaData)
    {
        if (menu != null)
        {
            int aID = GamerHelper.getSPActivityID(currentTabIndex);
            SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSource(aID);
            menu.setTitle(sp.Name);

            // A drawn but unclaimed result shows the result view. The two views are switched by
            // moving their roots to y = 3000 and back to zero, rather than by deactivating them.
            if (gachaData != null && !gachaData.HasRewarded)
            {
                menu.LuckyRootGacha.transform.localPosition = new Vector3(0, 3000, 0);
                menu.LuckyRootGet.transform.localPosition = Vector3.zero;
                transToGetGacha(gachaData);

                SpecialActivity d = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == aID);
                if (d != null)
                {
                    string start = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(d));
                    string end = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(d));
                    menu.setActiveTime(start + "-" + end);
                }
                else
                {
                    menu.setActiveTime(string.Empty);
                }
                // The claim button carries the activity ID. The result is remembered for the popup
                // in getGachaRewardDone.
                menu.btnGachaGet.GetComponent<UIButtonMessageWithArg>().args = aID + string.Empty;
                currentGachaData = gachaData;
            }
            else
            {
                menu.LuckyRootGacha.transform.localPosition = Vector3.zero;
                menu.LuckyRootGet.transform.localPosition = new Vector3(0, 3000, 0);
                SpecialActivity d = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == aID);

                if (d != null)
                {
                    // The pool view needs the activity to exist and be running, with both ends
                    // included. The first group's reward is shown as the pool contents.
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(d)) <= 0)
                    {
                        if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(d)) >= 0)
                        {
                            SpecialActivityGroup group = d.Data.GroupList[0];
                            RewardSource src = SourceCache<RewardSource>.GetSource(group.RewardID);
                            transToGacha(src);

                            string start = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(d));
                            string end = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(d));
                            menu.setActiveTime(start + "-" + end);

                            menu.btnGacha.GetComponent<UIButtonMessageWithArg>().args = d.SpecialActivityID + string.Empty;

                            // A result that was already claimed (today's, as chosen by
                            // QueryGachaDone) greys and disables the draw button. A null result
                            // leaves drawing available.
                            if (gachaData != null && gachaData.HasRewarded)
                            {
                                NGUItools.SpriteChangeToGrey(menu.btnGacha);
                                menu.btnGacha.collider.enabled = false;
                            }
                            else
                            {
                                NGUItools.SpriteChangeToColor(menu.btnGacha, UnityEngine.Color.white);
                                menu.btnGacha.collider.enabled = true;
                            }
                            return;
                        }
                    }
                }
                // Closed or missing activity: every page is hidden and the closed hint is shown.
                menu.showMenu(-1);
                NGUItools.ShowGameObject(menu.labelCloseActivityHint, true, 0);
                menu.setActiveTime(string.Empty);
            }
        }
    }

    /// <summary>
    /// 每日扭蛋奖池
    /// </summary>
    /// <param name="src"></param>
    private void transToGacha(RewardSource src)
    {
        // Fills LuckyGrid with cells taken from the cacheRoot pool: first one per resource value,
        // then hero rewards, then item rewards. Hero and item icons are recorded in heroCache and
        // equipmentCache so freeAll can pool them.
        List<ItemReward> items = src.RewardItemRewardList;
        List<GameValue> values = src.RewardValueList;
        if (values.Count > 0)
        {
            foreach (GameValue gv in values)
            {
                GameObject prefab = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                UIRefrence uir = prefab.GetComponent<UIRefrence>();
                uir.objs[0].GetComponent<UILabel>().text = "x" + gv.Value;
                // The resource icon is looked up in MenuData.ResName, indexed by the value's type
                // cast to int.
                prefab.GetComponent<UISprite>().spriteName = MenuData.ResName[(int)gv.Type];
                prefab.transform.parent = menu.LuckyGrid.transform;
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                NGUITools.MarkParentAsChanged(prefab);
            }
        }

        if (items.Count > 0)
        {
            List<ItemReward> hrs = ItemHelper.getHeroRewards(items);
            foreach (ItemReward hr in hrs)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIRefrence itemUir = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;

                go.transform.parent = menu.LuckyGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                // The count label appears only for more than one; for example, 3 shows "x3" and 1
                // shows nothing.
                if (hr.Number > 1)
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = "x" + hr.Number;
                }
                else
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                // The hero head is created under the cell's objs[1] and then normalised to unit
                // scale at the origin.
                GameObject hero = HeroHelper.getHeroObjectByReward(hr, itemUir.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                heroCache.Add(hero);
                NGUITools.MarkParentAsChanged(go);
            }

            List<ItemReward> ies = ItemHelper.getItemRewards(items);
            foreach (ItemReward ie in ies)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIRefrence itemUir = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;

                go.transform.parent = menu.LuckyGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                if (ie.Number > 1)
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = "x" + ie.Number;
                }
                else
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject hero = HeroHelper.getItemObjectByReward(ie, itemUir.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                equipmentCache.Add(hero);
                NGUITools.MarkParentAsChanged(go);
            }
        }
        // NGUI lays out the grid on its next update, after all cells are attached.
        menu.LuckyGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void onGachaClick(object arg)
    {
        // The argument is the activity ID string set on btnGacha. GachaDone handles the reply by
        // scheduling a rebuild, which queries the gacha state again.
        int aID = int.Parse((string)arg);
        WaitingManager.getInstance().StartConnecting();
        DataSender.DailyGacha(aID);
    }

    private void onGachaGetClick(object arg)
    {
        // The argument is the activity ID string that initGacha set on btnGachaGet.
        int aID = int.Parse((string)arg);
        WaitingManager.getInstance().StartConnecting();
        DataSender.GetDailyGachaReward(aID);
    }

    private void transToGetGacha(DailyGachaData src)
    {
        // An empty result list adds no cells and leaves the claim button's state unchanged.
        if (src.RewardList.Count > 0)
        {
            List<ItemReward> items = new List<ItemReward>();
            foreach (Item item in src.RewardList)
            {
                items.Add(new ItemReward(item));
            }

            List<ItemReward> hrs = ItemHelper.getHeroRewards(items);
            foreach (ItemReward hr in hrs)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIRefrence itemUir = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;

                go.transform.parent = menu.LuckyGetGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                if (hr.Number > 1)
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = "x" + hr.Number;
                }
                else
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject hero = HeroHelper.getHeroObjectByReward(hr, itemUir.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                heroCache.Add(hero);
                NGUITools.MarkParentAsChanged(go);
            }

            List<ItemReward> ies = ItemHelper.getItemRewards(items);
            foreach (ItemReward ie in ies)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIRefrence itemUir = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;

                go.transform.parent = menu.LuckyGetGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                if (ie.Number > 1)
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = "x" + ie.Number;
                }
                else
                {
                    itemUir.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject hero = HeroHelper.getItemObjectByReward(ie, itemUir.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                equipmentCache.Add(hero);
                NGUITools.MarkParentAsChanged(go);
            }
            menu.LuckyGetGrid.GetComponent<UIGrid>().repositionNow = true;

            //HasRewarded = false,时间过了，可以领了
            if (src.GetTime.CompareTo(LocalCache.Server.ServerTime) < 0)
            {
                NGUItools.SpriteChangeToColor(menu.btnGachaGet, UnityEngine.Color.white);
                NGUItools.ShowGameObject(menu.labelGachaNextHint, false, 0);
                menu.btnGachaGet.collider.enabled = true;
            }
            else
            {
                NGUItools.SpriteChangeToGrey(menu.btnGachaGet);
                NGUItools.ShowGameObject(menu.labelGachaNextHint, true, 0);
                menu.btnGachaGet.collider.enabled = false;
            }

        }
    }

    private void gachaActiveGet()
    {
        // Acts only while the button's collider is disabled, so the per-second calls from Update
        // change the button once.
        if (!menu.btnGachaGet.collider.enabled)
        {
            NGUItools.SpriteChangeToColor(menu.btnGachaGet, UnityEngine.Color.white);
            NGUItools.ShowGameObject(menu.labelGachaNextHint, false, 0);
            menu.btnGachaGet.collider.enabled = true;
        }
    }

    /// <summary>
    /// 初始化累计充值
    /// </summary>
    private void initCharge()
    {
        if (menu != null)
        {
            // Scrolls back to the top before rows are rebuilt.
            menu.chargeList.GetComponent<UIScrollView>().ResetPosition();
            int aID = GamerHelper.getSPActivityID(currentTabIndex);

            SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSource(aID);
            menu.setTitle(sp.Name);
            SpecialActivity d = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == aID);

            // As on the login page, rows are drawn only while server time is inside the activity's
            // start and end, both included.
            if (d != null)
            {
                if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(d)) <= 0)
                {
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(d)) >= 0)
                    {
                        menu.updateChargeList(d.Data.GroupList.Count);
                        List<SpecialActivityGroup> groupList = d.Data.GroupList;
                        int num = groupList.Count;
                        int MaxNum = 0;
                        int activeOverNum = 0;
                        for (int i = 0; i < num; i++)
                        {
                            Transform child = menu.chargeGrid.transform.GetChild(i);
                            RewardSource src = SourceCache<RewardSource>.GetSource(groupList[i].RewardID);

                            // transToCharge returns the player's progress toward the row's target.
                            // MaxNum keeps the largest value, which is shown as the charged
                            // amount; for example, rows reporting 50, 50 and 0 display 50.
                            int dataNum = transToCharge(i, child, groupList[i], d); //充值数据

                            if (dataNum > MaxNum)
                            {
                                MaxNum = dataNum;
                            }
                            // Rows whose reward is already claimed are deactivated by
                            // transToCharge and are counted here.
                            if (!child.gameObject.active)
                            {
                                activeOverNum++;
                            }
                        }
                        // When every row is hidden (for example, all 3 claimed), the hint label
                        // replaces the amount label.
                        if (activeOverNum >= num)
                        {
                            NGUItools.ShowGameObject(menu.ChargeHintLabel, true, 0);
                            NGUItools.ShowGameObject(menu.ChargeResLabel, false, 0);
                        }
                        else
                        {
                            NGUItools.ShowGameObject(menu.ChargeHintLabel, false, 0);
                            NGUItools.ShowGameObject(menu.ChargeResLabel, true, 0);
                        }
                        menu.chargeGrid.GetComponent<UITable>().repositionNow = true;

                        string start = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(d));
                        string end = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(d));
                        menu.setActiveTime(start + "-" + end);
                        menu.setChargeNum(MaxNum + string.Empty);
                        return;
                    }
                }
            }


            menu.showMenu(-1);
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, true, 0);
            menu.setActiveTime(string.Empty);
        }
    }

    /// <summary>
    /// 领取累计充值奖励
    /// </summary>
    /// <param name="arg"></param>
    private void onChargeGetClick(object arg)
    {
        // The activity comes from the current tab, and the argument is the group number that
        // transToCharge set on the row's button.
        int aID = GamerHelper.getSPActivityID(currentTabIndex);
        SpecialActivitySource sp = SourceCache<SpecialActivitySource>.GetSource(aID);
        int groupNum = int.Parse((string)arg);

        WaitingManager.getInstance().StartConnecting();
        DataSender.GetSpecialActivityReward(sp.SpecialActivityID, groupNum);
    }

    /// <summary>
    /// 转换成累计充值
    /// </summary>
    /// <param name="index"></param>
    /// <param name="root"></param>
    /// <param name="group"></param>
    /// <param name="sp"></param>
    private int transToCharge(int index, Transform root, SpecialActivityGroup group, SpecialActivity sp)
    {
        int objectiveStatus = 0;
        UnityEngine.Debug.Log("SpecialActivityGroup:" + group.Group);
        RewardSource src = SourceCache<RewardSource>.GetSource(group.RewardID);
        // The objective and the player's progress are both matched by the group number; go must
        // exist for every group.
        Objective go = sp.Data.ObjectiveList.Find(o => o.Group == group.Group);

        UIRefrence itemUir = root.GetComponent<UIRefrence>();

        GamerSpecialActivityData gsad = LocalCache.Gamer.SpecialActivityData;
        SpecialActivityProgress progress = gsad.ProgressList.Find(s => s.SourceID == sp.SpecialActivityID && s.Group == group.Group);

        int maxStatus = go.MaxStatus;

        // No progress record means nothing charged: the full target remains and the returned
        // status is 0.
        if (progress == null)
        {
            maxStatus = go.MaxStatus; //当前要多冲的量
        }
        else if (progress.ObjectiveList.Count > 0 && progress.ObjectiveList[0].Status >= 0)
        {
            objectiveStatus = progress.ObjectiveList[0].Status;
            maxStatus = Mathf.Max(0, go.MaxStatus - progress.ObjectiveList[0].Status); //当前要多冲的量
        }
        else
        {
            // A record without a usable status is treated as complete: the status is reported as
            // the target and nothing remains.
            objectiveStatus = go.MaxStatus;
            maxStatus = 0;
        }

        // objs[1] shows the remaining amount while it is above 0, otherwise the target itself.
        // objs[3] and objs[4] are toggled as a pair for the reached and not-reached states.
        if (maxStatus > 0)
        {
            itemUir.objs[1].GetComponent<UILabel>().text = string.Empty + maxStatus;
            NGUItools.ShowGameObject(itemUir.objs[3], false, 0);
            NGUItools.ShowGameObject(itemUir.objs[4], true, 0);
        }
        else
        {
            itemUir.objs[1].GetComponent<UILabel>().text = string.Empty + go.MaxStatus;
            NGUItools.ShowGameObject(itemUir.objs[4], false, 0);
            NGUItools.ShowGameObject(itemUir.objs[3], true, 0);
        }
        itemUir.objs[2].GetComponent<UIButtonMessageWithArg>().args = string.Empty + group.Group;

        //RewardHistory这个列表保存了领取记录，领取成功后添加
        RewardHistory rebonus = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == src.RewardID);
        RewardSource obj = SourceCache<RewardSource>.GetSource(src.RewardID);
        GameObject btnGet = itemUir.objs[2];
        UIRefrence btnUir = btnGet.GetComponent<UIRefrence>();

        // Target reached and checkRewardCanGet true: the button is enabled. Reached but not
        // claimable: the button shows already-got and the whole row is hidden, returning before
        // any icons are added. Not reached: the button is greyed and disabled.
        if (maxStatus <= 0 && GamerHelper.checkRewardCanGet(src.RewardID))
        {
            NGUItools.SpriteChangeToColor(btnGet, UnityEngine.Color.white);
            btnGet.collider.enabled = true;
            btnUir.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
        }
        else if (maxStatus <= 0)
        {
            NGUItools.SpriteChangeToGrey(btnGet);
            btnUir.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDALREADYGET;
            btnGet.collider.enabled = false;
            root.gameObject.SetActive(false);
            return objectiveStatus;
        }
        else
        {
            btnUir.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
            NGUItools.SpriteChangeToGrey(btnGet);
            btnGet.collider.enabled = false;
        }

        List<ItemReward> items = src.RewardItemRewardList;
        List<GameValue> values = src.RewardValueList;
        // Reward icons are parented under the row's objs[0]; freeAll later returns them from
        // there.
        if (values.Count > 0)
        {
            foreach (GameValue gv in values)
            {
                GameObject prefab = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                UIRefrence uir = prefab.GetComponent<UIRefrence>();
                uir.objs[0].GetComponent<UILabel>().text = "x" + gv.Value;
                prefab.GetComponent<UISprite>().spriteName = MenuData.ResName[(int)gv.Type];
                prefab.transform.parent = itemUir.objs[0].transform;
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                NGUITools.MarkParentAsChanged(prefab);
            }
        }

        if (items.Count > 0)
        {
            List<ItemReward> hrs = ItemHelper.getHeroRewards(items);
            foreach (ItemReward hr in hrs)
            {
                GameObject go2 = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go2.transform.localScale = Vector3.one;
                go2.transform.localPosition = Vector3.zero;
                UIRefrence itemUir2 = go2.GetComponent<UIRefrence>();
                go2.GetComponent<UISprite>().spriteName = string.Empty;

                go2.transform.parent = itemUir.objs[0].transform;
                go2.transform.localScale = Vector3.one;
                go2.transform.localPosition = Vector3.zero;

                if (hr.Number > 1)
                {
                    itemUir2.objs[0].GetComponent<UILabel>().text = "x" + hr.Number;
                }
                else
                {
                    itemUir2.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject hero = HeroHelper.getHeroObjectByReward(hr, itemUir2.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                heroCache.Add(hero);
                NGUITools.MarkParentAsChanged(go2);
            }

            List<ItemReward> ies = ItemHelper.getItemRewards(items);
            foreach (ItemReward ie in ies)
            {
                GameObject go2 = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go2.transform.localScale = Vector3.one;
                go2.transform.localPosition = Vector3.zero;
                UIRefrence itemUir2 = go2.GetComponent<UIRefrence>();
                go2.GetComponent<UISprite>().spriteName = string.Empty;

                go2.transform.parent = itemUir.objs[0].transform;
                go2.transform.localScale = Vector3.one;
                go2.transform.localPosition = Vector3.zero;

                if (ie.Number > 1)
                {
                    itemUir2.objs[0].GetComponent<UILabel>().text = "x" + ie.Number;
                }
                else
                {
                    itemUir2.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject hero = HeroHelper.getItemObjectByReward(ie, itemUir2.objs[1]);
                hero.transform.localScale = Vector3.one;
                hero.transform.localPosition = Vector3.zero;
                equipmentCache.Add(hero);
                NGUITools.MarkParentAsChanged(go2);
            }
        }
        itemUir.objs[0].GetComponent<UIGrid>().repositionNow = true;
        // The row grows 110 per extra line of five icons. For example, 7 icons give (6) / 5 = 1,
        // adding 110, and 5 icons give 0. An empty reward gives -1 / 5 = 0 in C#, and Mathf.Max
        // keeps it at 0.
        int lineNum = Mathf.Max((values.Count + items.Count - 1) / 5, 0);
        root.GetComponent<UISprite>().height += lineNum * 110;

        return objectiveStatus;
    }

    /// <summary>
    /// 初始化登录反馈
    /// </summary>
    private void initReward()
    {
        if (menu != null)
        {
            if (menu.getBagIcon() != null)
            {
                bagIcon = menu.getBagIcon().GetComponent<RewardBagIconPrefab>();
            }

            // Activities belonging to the special tab group are excluded. The rest are ordered by
            // Priority through SortComparator.
            List<int> noShowList = GamerHelper.getAllSPActivityIDGroup();
            List<SpecialActivity> helpList = LocalCache.SpecialActivityList.ToList().FindAll(a => !noShowList.Contains(a.SpecialActivityID));///除去特殊活动ID
            helpList.Sort(new COTK.Utils.SortComparator<SpecialActivity, int>(ac=>ac.Priority, true));//按活动Priority排序,而非srcID
            int num = helpList.Count;

            for (int i = 0; i < num; i++)
            {
                SpecialActivity sp = helpList[i];
                SpecialActivitySource obj = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == sp.SpecialActivityID);
                // Requires a source for every listed activity. Entries whose source has IsDisplay
                // off get no row.
                if (!obj.IsDisplay)
                {
                    continue;
                }
                Transform child = NGUItools.getCacheChild(menu.cacheRewardRoot, menu.rewardItem).transform;
                // Rows are named by their position in the sorted list, so skipped entries leave
                // gaps; for example, 0 and 2.
                child.name = i + string.Empty; //作为某项
                child.parent = menu.rewardGrid.transform;
                child.localScale = new Vector3(1, 1, 1);
                transToReward(child, sp);
                NGUITools.MarkParentAsChanged(child.gameObject);
            }
            menu.rewardGrid.repositionNow = true;
            isRewardInited = true;

            // The empty hint depends on num, which counts activities before the IsDisplay filter.
            if (num > 0)
            {
                NGUItools.ShowGameObject(menu.hintReward, false, 0);
            }
            else
            {
                 NGUItools.ShowGameObject(menu.hintReward, true, 0);
            }
        }
    }

    /// <summary>
    ///显示奖励（登录，累充，扭蛋 。。。） 
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="src"></param>
    private void transToReward(Transform obj, SpecialActivity src)
    {
        UIRefrence itemUir = obj.GetComponent<UIRefrence>();

        // The atlas named "rewardBag" followed by the activity's SourceID is used when present;
        // otherwise the first atlas in the list is used.
        int id = src.Data.SourceID; //SpecialActivitySource中的活动的srcID
        UIAtlas atlas = bagIcon.atlasPrefab[0];
        foreach (var item in bagIcon.atlasPrefab)
        {
            if (item.name.Equals("rewardBag" + id))
            {
                atlas = item;
                break;
            }
        }
        itemUir.objs[1].GetComponent<UISprite>().atlas = atlas;
        itemUir.objs[1].GetComponent<UISprite>().spriteName = "bag";

        string aID = src.Data.SpecialActivityID + string.Empty;

        List<SpecialActivityGroup> groups = src.Data.GroupList.ToList();
        // The first group whose reward is still pending in RewardList decides the button state,
        // provided checkRewardCanGet allows it.
        SpecialActivityGroup g1 = groups.Find(g => LocalCache.Gamer.RewardList.Has(h => h.RewardID == g.RewardID));
        UILabel btnLabel = itemUir.objs[0].GetComponentInChildren<UILabel>();
        btnLabel.text = TxtConstants.TXT_REWARDGET;
        if (g1 != null && GamerHelper.checkRewardCanGet(g1.RewardID))
        {
            NGUItools.ShowGameObject(itemUir.objs[0], true, 0);
            NGUItools.SpriteChangeToColor(itemUir.objs[0], UnityEngine.Color.white);
            itemUir.objs[0].collider.enabled = true;
            // The argument has the form "activityID-group"; for example, "12-3" is split on '-' by
            // onRewardClick.
            itemUir.objs[0].GetComponent<UIButtonMessageWithArg>().args = aID + "-" + g1.Group;
            return;
        }

        // With nothing claimable, a group found in the claim history shows a grey already-got
        // button. If there is none, the button is hidden.
        SpecialActivityGroup obj2 = groups.Find(g => LocalCache.Gamer.RewardHistoryList.Has(h => h.RewardID == g.RewardID));
        if (obj2 != null && GamerHelper.checkRewardAlreadyGet(obj2.RewardID, true))
        {
            NGUItools.ShowGameObject(itemUir.objs[0], true, 0);
            NGUItools.SpriteChangeToGrey(itemUir.objs[0]);
            btnLabel.text = TxtConstants.TXT_REWARDALREADYGET;
            itemUir.objs[0].collider.enabled = false;
        }
        else
        { 
            NGUItools.ShowGameObject(itemUir.objs[0], false, 0);
            itemUir.objs[0].collider.enabled = false;
        }
    }

    /// <summary>
    /// 规则说明
    /// </summary>
    /// <param name="arg"></param>
    private void onRuleClick(object arg)
    {

        // Rule text for login and any other tab. Charge and gacha use their own LanguageCache
        // keys; the rank and overview pages hide rootRule.
        RuleTxt dt = new RuleTxt(LanguageCache.Get("rules-activity7-title"), LanguageCache.Get("rules-activity7-content"));
        if (currentTabIndex == TAB_CHARGE)
        {
            dt = new RuleTxt(LanguageCache.Get("rules-activity10-title"), LanguageCache.Get("rules-activity10-content"));
        }
        else if (currentTabIndex == TAB_GACHA)
        {
            dt = new RuleTxt(LanguageCache.Get("rules-activity8-title"), LanguageCache.Get("rules-activity8-content"));
        }

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRuleControl", dt, false, false);
    }

    private void onRankClick(object arg)
    {
        // Delegates to the main menu's charge-rank handler.
        UIDataManager.getInstance().getMainMenu().OnChargeRankClick(null);
    }

    /// <summary>
    /// 显示当前tab主页面
    /// </summary>
    private void initTabView()
    {
        if (menu != null)
        {
            // Pooled children are freed before anything is drawn, so a rebuild does not stack new
            // icons on old ones.
            freeAll();
            NGUItools.freeCacheChildern(menu.rewardGrid.gameObject, menu.cacheRewardRoot);
            updateActivityOpen();
            // The overview tab is never checked. For example, if the current tab is 2 and closed
            // while tab 1 is open, the page switches to tab 1.
            if (currentTabIndex < TAB_REWARD && !checkActivityIsOpen(currentTabIndex))
            {
                currentTabIndex = getFirstActivityOpen();
            }
            menu.showMenu(currentTabIndex);

            // Loaded once and reused; each rebuild only moves it under the selected tab button.
            if (selectEfx == null)
            {
                selectEfx = GameObject.Instantiate(Resources.Load("FX/iconActiveSPSelect")) as GameObject;
            }

            selectEfx.transform.parent = menu.tabButton[currentTabIndex].transform;
            selectEfx.transform.localPosition = new Vector3(0, 0, 0);
            selectEfx.transform.localScale = Vector3.one;

            // The closed hint is hidden here, and the page initialisers show it again when their
            // activity is not running.
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, false, 0);
            if (currentTabIndex == TAB_REWARD) //奖励总览界面
            {
                initReward();
                NGUItools.ShowGameObject(menu.rootRule, false, 0);
            }
            else if (currentTabIndex == TAB_RANK)
            {
                initRank();
                NGUItools.ShowGameObject(menu.rootRule, false, 0);
            }
            else
            {
                NGUItools.ShowGameObject(menu.rootRule, true, 0);

                if (currentTabIndex == TAB_LOGIN) //连续登录
                {
                    initLogin();
                }
                else if (currentTabIndex == TAB_CHARGE) //累计充值
                {
                    initCharge();
                }
                else if (currentTabIndex == TAB_GACHA) //每日扭蛋
                {
                    // The gacha page is not drawn here: QueryGacha is sent and QueryGachaDone
                    // calls initGacha with the reply.
                    int aID = GamerHelper.getSPActivityID(currentTabIndex);
                    WaitingManager.getInstance().StartConnecting();
                    DataSender.QueryGacha(aID);
                }
            }
        }
    }

    /// <summary>
    /// 每日扭蛋 刷新
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.SpecialActivityQueryDailyGacha)]
    public void QueryGachaDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        // Element 0 is the list of the player's gacha records. An empty list shows the draw view
        // through initGacha(null).
        List<DailyGachaData> gacha = (List<DailyGachaData>)evt.getArgs()[0];
        if (gacha.Count > 0)
        {
            // The stored time is reset first, so the countdown runs only when a pending result is
            // found below.
            UIDataManager.getInstance().setDaliyGachaTime(System.DateTime.MaxValue);
            DailyGachaData last = null;
            foreach (var item in gacha)
            {
                last = item;
                // The first unclaimed record stores its GetTime for the countdown and shows the
                // result view.
                if (!item.HasRewarded)
                {
                    //如果有可领取的
                    UIDataManager.getInstance().setDaliyGachaTime(item.GetTime); //记住下次领取时间
                    initGacha(item);
                    return;
                }
            }


            if (last != null)
            {
                // With every record claimed, the last one is passed on only if it was created
                // today, which greys the draw button. Otherwise drawing is offered.
                DateTime item = last.CreateTime;
                if (TimeUtil.IsToday(item))
                {
                    initGacha(last);
                    return;
                }
            }
            initGacha(null);
        }
        else
        {
            initGacha(null);
        }
    }

    /// <summary>
    /// 每日扭蛋 (直接扭蛋返回)
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.SpecialActivityDailyGacha)]
    public void GachaDone(GameEvent evt)
    {
        // After a draw, the rebuild queries the gacha state again to show the new result.
        WaitingManager.getInstance().StopConnecting();
        needRefresh = true;
    }

    
    /// <summary>
    /// 累计充值奖励（扭蛋）
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.SpecialActivityUpdate)]
    public void QueryRewardDone(GameEvent evt)
    {
        // Ends the wait and schedules a rebuild of the current tab.
        WaitingManager.getInstance().StopConnecting();
        needRefresh = true;
    }

    private void initData()
    {
        // Only returns pooled icons and refreshes the tab buttons; no page is drawn until
        // needRefresh is set.
        if (menu != null)
        {
            freeAll();
            updateActivityOpen();
        }
    }

    /// <summary>
    /// 初始化页面
    /// </summary>
    /// <param name="go"></param>
    private void onOpenCompleted(GameObject go)
    {
        initData();

        // -1 is passed as the activity argument for this query, and the waiting indicator stays up
        // until a reply handler stops it.
        WaitingManager.getInstance().StartConnecting();
        DataSender.QuerySpecialActivity(-1);
    }

    /// <summary>
    /// 构造实例预制时运行.
    /// </summary>
    /// <param name="window">Window.</param>
    private void onInstantiated(GameObject window)
    {
        // Registers every button handler on the menu component. Setting MenuLoaded lets Update
        // start processing refreshes and the countdown.
        this.window = window;
        if (this.window != null) // 将prefab展示出来
        {
            menu = this.window.GetComponent<UIActiveSPMenu>();
            menu.registerCloseButton(close);
            menu.registerTabButton(onTabClick);
            menu.registerRewardButton(onRewardClick);
            menu.registerShowRewardClick(onShowRewardClick);

            menu.registerLoginGetButton(OnGetLoginReward);
            menu.registerGachaClick(onGachaClick);
            menu.registerGachaGetClick(onGachaGetClick);
            menu.registerChargeClick(onChargeGetClick);
            menu.registerRuleClick(onRuleClick);
            menu.registerRankClick(onRankClick);
            MenuLoaded = true;
            menu.setGachaGetTimeTxt(string.Empty);
        }
    }


    /// <summary>
    /// 查看奖励内容
    /// </summary>
    /// <param name="arg"></param>
    private void onShowRewardClick(object arg)
    {
        // The argument is a reward ID string. The popup gets the usual four slots plus a fifth
        // holding the hint text.
        int sourceID = int.Parse((string)arg);
        RewardSource src = SourceCache<RewardSource>.GetSource(sourceID);

        List<object> effectArg = new List<object>();
        effectArg.Add(src.RewardValueList);
        effectArg.Add(src.RewardItemRewardList);
        effectArg.Add(null);
        effectArg.Add(0);
        effectArg.Add(TxtConstants.TXT_HINTREWARD);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", effectArg, true, false);
    }

    /// <summary>
    /// 领取按钮
    /// </summary>
    /// <param name="arg"></param>
    private void onRewardClick(object arg)
    {
        // Expects "activityID-group", as built by transToReward. For example, "12-3" gives
        // activity 12, group 3.
        string argStr = (string)arg;
        UnityEngine.Debug.Log("onRewardClick:" + argStr);
        string[] para = argStr.Split(new char[] { '-' });
        int specialActivityID = int.Parse(para[0]);
        int groupNum = int.Parse(para[1]);
        rewardCurrent = null;

        SpecialActivity sa = LocalCache.SpecialActivityList.Find(s => s.SpecialActivityID == specialActivityID);
        if (sa != null)
        {
            SpecialActivityGroup group = sa.Data.GroupList.Find(g=>g.Group == groupNum);
            if (group != null)
            {
                Reward re = LocalCache.Gamer.RewardList.Find(r => r.RewardID == group.RewardID);
                if (re != null)
                {
                    rewardCurrent = re.DeepClone<Reward>();
                }
            }
        }

        // The request is sent only when the group's reward is still pending in RewardList.
        // Otherwise nothing happens and no waiting indicator is started.
        if (rewardCurrent != null)
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.GetSpecialActivityReward(specialActivityID, groupNum);
        }
    }

    /// <summary>
    /// 在Canvas_main菜单界面tab标签点击
    /// </summary>
    /// <param name="arg"></param>
    private void onTabClick(object arg)
    {
        if (arg != null)
        {
            string argTab = (string)arg;
            // The argument is the tab index as a string; a null argument is ignored.
            int index = int.Parse(argTab);
            showTablist(index);
        }

    }

    /// <summary>
    /// 显示Tab列表.
    /// </summary>
    /// <param name="index">Index.</param>
    protected void showTablist(int index)
    {
        if (menu != null)
        {
            // Clicking the tab already shown does nothing, so no rebuild is scheduled.
            if (currentTabIndex == index)
            {
                return;
            }
            currentTabIndex = index;
            updateTablist(index);
        }
    }

    /// <summary>
    /// 刷新Tab列表.
    /// </summary>
    /// <param name="index">Index.</param>
    protected void updateTablist(int index)
    {
        if (menu != null)
        {
                // The rebuild is deferred to Update through needRefresh.
                needRefresh = true;
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.RewardRemoveDone)]
    public void refreshReward(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        // Element 0 is the removed reward's ID. Its contents are shown in the standard reward
        // popup, and then the page is scheduled for a rebuild.
        int id = (int)evt.getArgs()[0];
        RewardSource src = SourceCache<RewardSource>.GetSource(id);

        List<object> effectArg = new List<object>();
        effectArg.Add(src.RewardValueList);
        effectArg.Add(src.RewardItemRewardList);
        effectArg.Add(null);
        effectArg.Add(0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", effectArg, true, false);

        needRefresh = true;
        // After scheduling the rebuild, all listeners of CheckOnlineReward are notified with no
        // argument.
        COTK.ClientNotifier.Instance().NotifyAll( COTK.NotifyType.CheckOnlineReward, null);
    }
}
