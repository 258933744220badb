/*
 * Runs a three-tab panel for special activities: a rebate tab, a daily-charge tab and a
 * login-reward tab, each tied to one activity ID from GamerHelper.getSPOpenActivityIDGroup. open
 * loads the prefab, onInstantiated wires the menu's buttons to this manager, and onOpenCompleted
 * asks the server for special-activity data. Server answers arrive through the Observer methods,
 * which only set needRefresh; Update then calls initTabView, which frees pooled icons, shows or
 * hides tabs and rebuilds the selected tab from LocalCache. Claim buttons send
 * GetSpecialActivityReward, and the waiting indicator they start is stopped in the observer
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using COTK;
using COTK.Controllers;
using model;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;
using ui;
using utils;

public class UIActiveSPOpenMenuManager : NUIManager
{
    protected const string UI_PREFAB = "UIActiveOpenMenu";

    //tab 页，因为TBD策划直接写死(不然会封！)， 故直接写
    protected const int TAB_CHARGEBACK = 0;
    /// <summary>
    /// Tab indices are slot positions in GamerHelper.getSPOpenActivityIDGroup: initTabView sends 0
    /// to initChargeBack, 1 to initCharge and 2 to initLogin, and onRuleClick picks its rule text
    /// by the same values.
    /// </summary>
    protected const int TAB_DAILYCHARGE = 1;
    protected const int TAB_OPENLOGIN = 2;

    protected const int REWARDITEM_BUTTONGET = 0;
    protected const int REWARDITEM_IMGBG = 1;

    protected GameObject window;
    /// <summary>
    /// Set only in onInstantiated; most methods check it for null because server events and tab
    /// clicks can come before the prefab exists.
    /// </summary>
    protected UIActiveSPMenu menu;

    protected PopIconMessagePanel iconBox;
    protected RewardBagIconPrefab bagIcon;

    /// <summary>
    /// Set by tab changes and server events and read once per frame in Update, so several requests
    /// in the same frame cause a single rebuild.
    /// </summary>
    protected bool needRefresh = false;

    /// <summary>
    /// Becomes true in onInstantiated once the menu's buttons are registered; Update does no
    /// rebuild before that.
    /// </summary>
    protected bool MenuLoaded = false;

    /// <summary>
    /// Can be set from the open argument before the menu exists; initTabView moves it to the first
    /// open activity if the chosen one is closed.
    /// </summary>
    private int currentTabIndex = 0;

    private bool isLoginInited = false;

    private bool isGachaInited = false;

    private bool isChargeInited = false;
    private bool isRewardInited = false;

    private float lastTime = 0;

    //缓存对象
    private GameObject activeOnlineReward;

    /// <summary>
    /// Holds a deep copy of the player's Reward for the group clicked in onRewardClick, or null
    /// when no matching reward was found.
    /// </summary>
    private Reward rewardCurrent;

    private bool isSignin = false;

    private int frameCount = -1;

    private int rewardCurrentID = -1;

    private GameObject efx;

    /// <summary>
    /// Passed in as the second element of the open argument and called with null from destory.
    /// </summary>
    private OnEvent closeCallBack;

    /// <summary>
    /// Item and hero icon objects created by transToCharge; freeAll returns them to ComponentCache
    /// before any rebuild, so they do not pile up across refreshes.
    /// </summary>
    private List<GameObject> equipmentCache = new List<GameObject>();
    private List<GameObject> heroCache = new List<GameObject>();

    /// <summary>
    /// Loaded from Resources once on first use and then only moved under the selected tab button on
    /// each rebuild.
    /// </summary>
    private GameObject selectEfx;

    private DailyGachaData currentGachaData = null;

    #region manager的方法

    /// <summary>
    /// Returns every icon made for the daily-charge rows to its pool: scale is reset to one first
    /// because transToCharge sets scale on reuse, then both lists are emptied, and finally every
    /// child under objs[0] of each charge row goes back to menu.cacheRoot.
    /// </summary>
    private void freeAll()
    {
        foreach (var item in this.equipmentCache)
        {
            item.transform.localScale = Vector3.one;
            ComponentCache.GetInstance().Pool<EquipItemComponent>(item);
        }
        this.equipmentCache.Clear();

        foreach (var item in this.heroCache)
        {
            item.transform.localScale = Vector3.one;
            ComponentCache.GetInstance().Pool<HeroHeadComponent>(item);
        }
        this.heroCache.Clear();

        //清掉每一个奖品栏上的物品,回收到缓存
        for (int i = 0; i < menu.chargeGrid.transform.childCount; i++)
        {
            Transform t = menu.chargeGrid.transform.GetChild(i);
            UIRefrence refrence = t.GetComponent<UIRefrence>();
            utils.NGUItools.freeCacheChildern(refrence.objs[0], menu.cacheRoot);
        }
    }

    /// <summary>
    /// Rebuilds happen here and not inside event handlers, so the menu is redrawn from whatever
    /// LocalCache holds at that frame.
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

            if (Time.time - lastTime > 1)
            {
                lastTime = Time.time;
            }
        }
    }

    #endregion

    #region 生命周期接口
    /// <summary>
    /// arg, when given, must be a List&lt;object&gt; whose first element is the start tab index as
    /// an int and whose optional second element is an OnEvent close callback; a null element leaves
    /// the matching field as it was.
    /// </summary>
    public override void open(object arg)
    {
        // Binding lets the Observer-marked methods QueryRewardDone and refreshReward receive
        // events; destory unbinds.
        ClientNotifier.Instance().Bind(this);

        if (arg != null)
        {
            List<object> argList = (List<object>)arg;
            if (argList[0] != null)
            {
                currentTabIndex = (int)argList[0];
            }
            if (argList.Count > 1 && argList[1] != null)
            {
                closeCallBack = (OnEvent)argList[1];
            }
        }

        // onInstantiated receives the created window and onOpenCompleted runs when opening is
        // done; together they set up the menu and send the first data query.
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, new OnOpenComplete(onOpenCompleted),
          new OnInstantiateOver[] { new OnInstantiateOver(this.onInstantiated) }, anchor, true);
    }

    /// <summary>
    /// Tears down in this order: stops receiving events, destroys both effects, returns pooled
    /// icons, closes the pop panel and the menu, calls the close callback, then destroys this
    /// object.
    /// </summary>
    public override void destory(object arg)
    {
        ClientNotifier.Instance().Unbind(this);
        if (this.efx != null)
            GameObject.Destroy(this.efx);

        if (selectEfx != null)
            GameObject.Destroy(selectEfx);

        this.freeAll();

        if (iconBox != null)
        {
            iconBox.close(null);
        }


        if (menu != null)
        {
            menu.close();
        }

        if (closeCallBack != null)
        {
            closeCallBack(null);
        }

        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Only closes the menu; the notifier binding, tab index and callback stay in place.
    /// </summary>
    public override void hide(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
    }

    /// <summary>
    /// Passing null keeps the current tab index and close callback, so the panel comes back on the
    /// same tab.
    /// </summary>
    public override void reopen(object arg)
    {
        this.open(null);
    }

    #endregion

    #region UI函数
    private void freeRewardCache()
    {
        if (this.menu != null)
        {
        }
    }

    /// <summary>
    /// 刷新活动开启情况
    /// </summary>
    private void updateActivityOpen()
    {
        // Expects the group to hold at least three IDs, one per tab slot, in tab order.
        List<int> specialActivityIDGroup = GamerHelper.getSPOpenActivityIDGroup();

        for (var i = 0; i <= 2; i++)
        {
            // A tab is shown, with the source's Name as its label, only when a
            // SpecialActivitySource with that ID exists and GamerHelper reports the activity open;
            // otherwise the tab is hidden.
            SpecialActivitySource src = SourceCache<SpecialActivitySource>.GetSourceList().ToList().Find(a => a.SpecialActivityID == specialActivityIDGroup[i]);
            if (src == null)
            {
                menu.openMenu(i, false);
            }
            else
            {
                if (!GamerHelper.checkSpecialActivityisOpen(src.SpecialActivityID))
                {
                    menu.openMenu(i, false);
                }
                else
                {
                    menu.openMenu(i, true, src.Name);
                }
            }
        }

        //强制刷新
        menu.btnTab.GetComponent<UIGrid>().repositionNow = true;
    }

    //---------------------------部件初始化-----------------------

    /// <summary>
    /// 第一个开启的活动index
    /// </summary>
    /// <returns></returns>
    private int getFirstActivityOpen()
    {
        // Returns the first open slot among 0, 1 and 2; when none is open it returns 0, and the
        // selected tab's init method then shows the closed state.
        List<int> specialActivityIDGroup = GamerHelper.getSPOpenActivityIDGroup();
        for (var i = 0; i <= 2; i++)
        {
            if (GamerHelper.checkSpecialActivityisOpen(specialActivityIDGroup[i]))
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// 返利界面
    /// </summary>
    private void initChargeBack()
    {
        // Sets the title and the tab's icon, then shows the start-end date text only while the
        // server time lies inside the activity window, start and end both included.
        if (menu != null)
        {
            //让图标变成道具

            if (menu.getBagIcon() != null)
            {
                // bagIcon is read again from the menu on each call; the atlas line below uses
                // whatever value it holds.
                bagIcon = menu.getBagIcon().GetComponent<RewardBagIconPrefab>();
            }

            int specialActivityID = GamerHelper.getSPOpenActivityID(currentTabIndex);
            SpecialActivitySource activitySrc = SourceCache<SpecialActivitySource>.GetSource(specialActivityID);
            if (activitySrc != null)
            {
                menu.setTitle(activitySrc.Name);
            }
            else
            {
                menu.setTitle(string.Empty);
            }

            // Runtime data for the activity comes from LocalCache.SpecialActivityList, filled by
            // the server query, while the name comes from the static source table.
            SpecialActivity sp = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);

            //设置活动时间
            GameObject menuItem = menu.getMenuRoot(currentTabIndex);
            UIRefrence refrence = menuItem.GetComponent<UIRefrence>();
            //图标
            refrence.objs[0].GetComponent<UISprite>().atlas = bagIcon.atlasPrefab[0];
            refrence.objs[0].GetComponent<UISprite>().spriteName = "h";

            if (sp != null)
            {
                // CompareTo on the server time: a result of at most 0 against the end time and at
                // least 0 against the start time means the activity is running.
                if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(sp)) <= 0)
                {
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(sp)) >= 0)
                    {
                        string sTime = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(sp));
                        string eTime = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(sp));
                        menu.setActiveTime(sTime + "-" + eTime);
                        return;
                    }
                }
            }

            //显示活动已关闭
            menu.showMenu(-1);
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, true);
            menu.setActiveTime(string.Empty);
        }
    }

    

    /// <summary>
    /// 登陆界面
    /// </summary>
    private void initLogin()
    {
        // Builds one login row per group, works out which row to scroll to and feature at the
        // bottom, and sets the bottom claim button for that row, all inside the same time-window
        // check as the other tabs.
        if (menu != null)
        {
            int specialActivityID = GamerHelper.getSPOpenActivityID(currentTabIndex);
            SpecialActivitySource activitySrc = SourceCache<SpecialActivitySource>.GetSource(specialActivityID);
            if (activitySrc != null)
            {
                menu.setTitle(activitySrc.Name);
            }
            else
            {
                menu.setTitle(string.Empty);
            }

            SpecialActivity sp = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);

            // selectIndex is the row whose reward the bottom button shows; contineteIndex is the
            // row the list scrolls to and the value shown as the day count.
            int selectIndex = 0;
            int contineteIndex = 1;

            if (sp != null)
            {
                if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(sp)) <= 0)
                {
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(sp)) >= 0)
                    {
                        //刷新每一个物体
                        List<SpecialActivityGroup> slist = sp.Data.GroupList;
                        int count = slist.Count;
                        menu.updateLoginList(count);
                        // For example, with five groups where groups 1 and 2 are claimed and group
                        // 3 can be claimed, selectIndex is 2, contineteIndex becomes 2, the list
                        // moves up by 200 and the day label shows 3.
                        selectIndex = getShowLoginRewardIndex(slist, sp); 
                        contineteIndex = count;

                        for (int i = 0; i < count; i++)
                        {
                            Transform t = menu.loginGrid.transform.GetChild(i);

                            // Expects groups numbered 1 through count, because row i takes the
                            // group whose Group equals i + 1.
                            SpecialActivityGroup groupSrc = slist.Find(ac => ac.Group == i + 1);
                            RewardSource src = SourceCache<RewardSource>.GetSource(groupSrc.RewardID);

                            transToLoginItem(i, t, src);

                            if (selectIndex == i)
                                contineteIndex = groupSrc.Group - 1;
                        }

                        menu.loginGrid.GetComponent<UITable>().Reposition();

                        // Keeps the index on an existing row, at most count - 1.
                        if (contineteIndex >= count)
                            contineteIndex = count - 1;
                        //设置底部图标
                        menu.loginList.GetComponent<UIScrollView>().ResetPosition();
                        // ResetPosition comes first so the relative move of 100 per row starts
                        // from the top each time.
                        menu.loginList.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, 100 * contineteIndex, 0));
                        menu.ImgLoginGet.GetComponent<UISprite>().spriteName = contineteIndex + string.Empty;

                        //设置touch文字-领取或者已领取
                        SpecialActivityGroup latestGroup = slist[selectIndex];
                        var latestSrc = SourceCache<RewardSource>.GetSource(latestGroup.RewardID);
                        // When the reward name contains a '·', only the part after the first one
                        // is shown; for "A·B" the label reads "B".
                        string[] st = latestSrc.Name.Split('·');

                        if (st.Length > 1)
                        {
                            menu.LabelLoginGet.GetComponent<UILabel>().text = st[1];
                        }
                        else
                        {
                            menu.LabelLoginGet.GetComponent<UILabel>().text = latestSrc.Name;
                        }

                        // The group number is carried as a string in the button args and parsed
                        // back in OnGetLoginReward.
                        menu.btnLoginGet.GetComponent<UIButtonMessageWithArg>().args = latestGroup.Group + string.Empty;
                        UIRefrence r = menu.btnLoginGet.GetComponent<UIRefrence>();

                        Reward rs = LocalCache.Gamer.RewardList.Find(a => a.RewardID == latestSrc.RewardID);
                        RewardHistory rsHistory = LocalCache.Gamer.RewardHistoryList.Find(a => a.RewardID == latestSrc.RewardID);

                        // A claimable reward gives a white, clickable button with the claim text;
                        // anything else gives a grey button with its collider off and the
                        // already-claimed text.
                        if (GamerHelper.checkRewardCanGet(latestSrc.RewardID))
                        {
                            menu.btnLoginGet.SetActive(true);
                            NGUItools.SpriteChangeToColor(menu.btnLoginGet, Color.white);
                            r.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
                            menu.btnLoginGet.collider.enabled = true;
                        }
                        else
                        {
                            menu.btnLoginGet.SetActive(true);
                            NGUItools.SpriteChangeToGrey(menu.btnLoginGet);
                            r.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDALREADYGET;
                            menu.btnLoginGet.collider.enabled = false;
                        }

                        string sTime = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(sp));
                        string eTime = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(sp));
                        menu.setActiveTime(sTime + "-" + eTime);
                        menu.setLoginContinuetTxt(contineteIndex + 1 + string.Empty);

                        return;
                    }
                }
            }

            //显示活动已关闭
            menu.showMenu(-1);
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, true);
            menu.setActiveTime(string.Empty);
        }
    }

    /// <summary>
    /// 获取显示的奖励序号
    /// </summary>
    /// <param name="slist"></param>
    /// <param name="sp"></param>
    /// <returns></returns>
    private int getShowLoginRewardIndex(List<SpecialActivityGroup> slist, SpecialActivity sp)
    {
        // Returns the first row whose reward can be claimed now; if none, the last row whose
        // reward was already claimed; if neither, 0.
        int count = slist.Count;
        int rewardIndex = 0;
        for (int i = 0; i < count; i++)
        {
            SpecialActivityGroup groupSrc = slist.Find(ac => ac.Group == i + 1);
            RewardSource src = SourceCache<RewardSource>.GetSource(groupSrc.RewardID);

            Objective o = sp.Data.ObjectiveList.Find(a => a.Group == groupSrc.Group);
            GamerSpecialActivityData gamarSpActivity = LocalCache.Gamer.SpecialActivityData;
            SpecialActivityProgress group = gamarSpActivity.ProgressList.Find(s => s.SourceID == sp.SpecialActivityID && s.Group == groupSrc.Group);

            int obStatus = o.MaxStatus;
            if (group == null)
                obStatus = o.MaxStatus;
            else
            {
                if (group != null && group.ObjectiveList.Count > 0 && group.ObjectiveList[0].Status >= 0)
                {
                    obStatus = Mathf.Max(0, o.MaxStatus - group.ObjectiveList[0].Status);
                }
                else
                {
                    obStatus = 0;
                }
            }


            if (GamerHelper.checkRewardCanGet(src.RewardID))
            {
                return i;
            }

            if (GamerHelper.checkRewardAlreadyGet(src.RewardID))
            {
                rewardIndex = i;
            }
        }

        return rewardIndex;
    }

    /// <summary>
    /// arg is the group number string set on btnLoginGet in initLogin; the request uses the
    /// activity ID of the current tab.
    /// </summary>
    private void OnGetLoginReward(object arg)
    {
        //活动ID
        int specialActivityID = GamerHelper.getSPOpenActivityID(currentTabIndex);
        SpecialActivitySource activitySpSrc = SourceCache<SpecialActivitySource>.GetSource(specialActivityID);
        //group
        int groupNum = int.Parse((string)arg);

        // StopConnecting for this indicator is called by the observer methods QueryRewardDone and
        // refreshReward.
        WaitingManager.getInstance().StartConnecting();
        DataSender.GetSpecialActivityReward(activitySpSrc.SpecialActivityID, groupNum);
    }

    /// <summary>
    /// Fills one login row: objs[0] gets the name text, objs[1] carries the reward ID for
    /// onShowRewardClick, and objs[2] gets a sprite named by the row index.
    /// </summary>
    private void transToLoginItem(int index, Transform item, RewardSource src)
    {
        UIRefrence refrence = item.GetComponent<UIRefrence>();
        string[] st = src.Name.Split('·');
        if (st.Length > 1)
        {
            refrence.objs[0].GetComponent<UILabel>().text = st[1];
        }
        else
        {
            refrence.objs[0].GetComponent<UILabel>().text = src.Name;
        }

        refrence.objs[1].GetComponent<UIButtonMessageWithArg>().args = src.RewardID + string.Empty;

        // The sprite index is the row index capped at 7, so row 3 uses sprite "3" and rows 7 and
        // above all use "7".
        int imgIndex = 7;

        if (index < imgIndex)
        {
            imgIndex = index;
        }

        refrence.objs[2].GetComponent<UISprite>().spriteName = imgIndex + string.Empty;

    }

    /// <summary>
    /// 每日充值
    /// </summary>
    private void initCharge()
    {
        // Builds one row per group through transToCharge, tracks the largest value those calls
        // return and how many rows they hid, then chooses which footer label to show.
        if (menu != null)
        {
            // The scroll view is reset before rows are rebuilt so the list starts at the top after
            // each refresh.
            menu.chargeList.GetComponent<UIScrollView>().ResetPosition();
            int specialActivityID = GamerHelper.getSPOpenActivityID(currentTabIndex);
            SpecialActivitySource activitySrc = SourceCache<SpecialActivitySource>.GetSource(specialActivityID);
            if (activitySrc != null)
            {
                menu.setTitle(activitySrc.Name);
            }
            else
            {
                menu.setTitle(string.Empty);
            }

            SpecialActivity sp = LocalCache.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);
            if (sp != null)
            {
                if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getEndTime(sp)) <= 0)
                {
                    if (LocalCache.Server.ServerTime.CompareTo(GamerHelper.getStartTime(sp)) >= 0)
                    {
                        //刷新每一个物体
                        menu.updateChargeList(sp.Data.GroupList.Count);

                        //奖励集合
                        List<SpecialActivityGroup> slist = sp.Data.GroupList;
                        int count = slist.Count;

                        //最高要求的数值
                        int maxNum = 0;
                        int getNum = 0;
                        for (int i = 0; i < count; i++)
                        {

                            Transform t = menu.chargeGrid.transform.GetChild(i);
                            RewardSource src = SourceCache<RewardSource>.GetSource(slist[i].RewardID);

                            // maxNum ends as the largest value returned for any row; it is shown
                            // through setChargeNum.
                            int maxStaut = transToCharge(i, t, slist[i], sp);
                            if (maxStaut > maxNum)
                            {
                                maxNum = maxStaut;
                            }

                            // transToCharge hides a row when its goal is met and the reward cannot
                            // be claimed, so this counts rows that are finished.
                            if (!t.gameObject.active)
                            {
                                getNum++;
                            }
                        }

                        // When every row is hidden, for example 4 of 4, ChargeHintLabel replaces
                        // ChargeResLabel.
                        if (getNum >= count)
                        {
                            NGUItools.ShowGameObject(menu.ChargeHintLabel, true);
                            NGUItools.ShowGameObject(menu.ChargeResLabel, false);
                        }
                        else
                        {
                            NGUItools.ShowGameObject(menu.ChargeHintLabel, false);
                            NGUItools.ShowGameObject(menu.ChargeResLabel, true);
                        }

                        // repositionNow asks the table to lay out again, since hidden rows and
                        // changed heights move the rest.
                        menu.chargeGrid.GetComponent<UITable>().repositionNow = true;
                        //刷新时间
                        string sTime = TimeUtil.DateToMonthDay(GamerHelper.getStartTime(sp));
                        string eTime = TimeUtil.DateToMonthDay(GamerHelper.getEndTime(sp));
                        menu.setActiveTime(sTime + "-" + eTime);

                        menu.setChargeNum(maxNum + string.Empty);

                        return;
                    }
                }
            }

            //显示活动已关闭
            menu.showMenu(-1);
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, true);
            menu.setActiveTime(string.Empty);
        }
    }

    /// <summary>
    /// arg is the group number string that transToCharge stores on each row's button objs[2].
    /// </summary>
    private void onChargeGetClick(object arg)
    {
        //活动ID
        int specialActivityID = GamerHelper.getSPOpenActivityID(currentTabIndex);
        SpecialActivitySource activitySpSrc = SourceCache<SpecialActivitySource>.GetSource(specialActivityID);
        //group
        int groupNum = int.Parse((string)arg);

        WaitingManager.getInstance().StartConnecting();
        DataSender.GetSpecialActivityReward(activitySpSrc.SpecialActivityID, groupNum);

    }

    /// <summary>
    /// 返回最大状态
    /// </summary>
    /// <param name="index"></param>
    /// <param name="root"></param>
    /// <param name="group"></param>
    /// <returns></returns>
    private int transToCharge(int index, Transform root, SpecialActivityGroup group, SpecialActivity sp)
    {
        // Fills one daily-charge row and returns a progress value: 0 when the player has no
        // progress record for this group, the first objective's Status when it is 0 or more, and
        // the objective's MaxStatus otherwise.
        int m = 0;
        UTDebug.Log("SpecialActivityGroup:" + group.Group);
        RewardSource src = SourceCache<RewardSource>.GetSource(group.RewardID);
        Objective o = sp.Data.ObjectiveList.Find(a => a.Group == group.Group);
        UIRefrence refrence = root.GetComponent<UIRefrence>();
        GamerSpecialActivityData gamerSpActivity = LocalCache.Gamer.SpecialActivityData;
        SpecialActivityProgress group_ = gamerSpActivity.ProgressList.Find(s => s.SourceID == sp.SpecialActivityID && s.Group == group.Group);
        

        // obStatus is the amount still missing. With MaxStatus 300 and Status 120 it is 180, so
        // the button stays grey with the claim text; with Status 350 it is Max(0, -50) = 0, and
        // the button turns on if the reward can be claimed.
        int obStatus = o.MaxStatus;
        if (group_ == null)
        {
            obStatus = o.MaxStatus;
        }
        else
        {
            if (group_ != null && group_.ObjectiveList.Count > 0 && group_.ObjectiveList[0].Status >= 0)
            {
                m = group_.ObjectiveList[0].Status;
                obStatus = Mathf.Max(0, o.MaxStatus - group_.ObjectiveList[0].Status);
            }
            else
            {
                m = o.MaxStatus;
                obStatus = 0;
            }
        }

        // objs[1] shows the goal value, objs[2] is the claim button holding the group number, and
        // objs[0] is the grid that receives the reward icons.
        refrence.objs[1].GetComponent<UILabel>().text = string.Empty + o.MaxStatus;

        //默认不显示>=
        NGUItools.ShowGameObject(refrence.objs[4], false);
        NGUItools.ShowGameObject(refrence.objs[3], true);

        refrence.objs[2].GetComponent<UIButtonMessageWithArg>().args = string.Empty + group.Group;

        RewardHistory currenReward = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == src.RewardID);

        RewardSource latestSrc = SourceCache<RewardSource>.GetSource(src.RewardID);

        GameObject obj = refrence.objs[2];
        UIRefrence refer = obj.GetComponent<UIRefrence>();
        if (obStatus <= 0 && GamerHelper.checkRewardCanGet(src.RewardID))
        {
            NGUItools.SpriteChangeToColor(obj, Color.white);
            obj.collider.enabled = true;
            refer.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
        }
        else
        {
            // Goal met but not claimable: the row is hidden and the method returns before adding
            // icons or changing height, which initCharge counts as finished.
            if (obStatus <= 0)
            {
                NGUItools.SpriteChangeToGrey(obj);
                refer.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDALREADYGET;
                obj.collider.enabled = false;
                root.gameObject.SetActive(false);
                return m;
            }
            else
            {
                refer.objs[0].GetComponent<UILabel>().text = TxtConstants.TXT_REWARDGET;
                NGUItools.SpriteChangeToGrey(obj);
                obj.collider.enabled = false;
            }
        }

        List<ItemReward> itemRewards = src.RewardItemRewardList;
        List<GameValue> gameValues = src.RewardValueList;
        // Each game value gets one pooled icon from menu.cacheRoot, named through MenuData.ResName
        // by its type, and is parented under objs[0]; freeAll later sends these back to cacheRoot.
        if (gameValues.Count > 0)
        {
            foreach (var item in gameValues)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                UIRefrence aRefrence = go.GetComponent<UIRefrence>();
                aRefrence.objs[0].GetComponent<UILabel>().text = "x" + item.Value;
                //数值数据的icon和value
                go.GetComponent<UISprite>().spriteName = MenuData.ResName[ (int)item.Type ];
                go.transform.parent = refrence.objs[0].transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                NGUITools.MarkParentAsChanged(go.gameObject);
            }
        }

        if (itemRewards.Count > 0)
        {
            // Hero rewards and other item rewards are split by ItemHelper; each gets a pooled icon
            // holder plus a component from HeroHelper, recorded in heroCache or equipmentCache so
            // freeAll can pool it.
            List<ItemReward> heroRewards = ItemHelper.getHeroRewards(itemRewards);
            foreach (var item in heroRewards)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                UIRefrence aRefrence = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;
                go.transform.parent = refrence.objs[0].transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                // The count text is shown only for more than one unit, for example "x3"; a single
                // unit shows no count.
                if (item.Number > 1)
                {
                    aRefrence.objs[0].GetComponent<UILabel>().text = "x" + item.Number;
                }
                else
                {
                    aRefrence.objs[0].GetComponent<UILabel>().text = string.Empty;
                }

                GameObject com = HeroHelper.getHeroObjectByReward(item, aRefrence.objs[1]);
                com.transform.localScale = Vector3.one;
                com.transform.localPosition = Vector3.zero;
                this.heroCache.Add(com);

                NGUITools.MarkParentAsChanged(go.gameObject);
            }

            List<ItemReward> itermRewards = ItemHelper.getItemRewards(itemRewards);
            foreach (var item in itermRewards)
            {
                GameObject go = NGUItools.getCacheChild(menu.cacheRoot, menu.resItem);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                UIRefrence aRefrence = go.GetComponent<UIRefrence>();
                go.GetComponent<UISprite>().spriteName = string.Empty;
                go.transform.parent = refrence.objs[0].transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                if (item.Number > 1)
                {
                    aRefrence.objs[0].GetComponent<UILabel>().text = "x" + item.Number;
                }
                else
                {
                    aRefrence.objs[0].GetComponent<UILabel>().text = string.Empty;
                }
                GameObject com = HeroHelper.getItemObjectByReward(item, aRefrence.objs[1]);
                com.transform.localScale = Vector3.one;
                com.transform.localPosition = Vector3.zero;
                this.equipmentCache.Add(com);

                NGUITools.MarkParentAsChanged(go.gameObject);
            }
        }

        refrence.objs[0].GetComponent<UIGrid>().repositionNow = true;

        // Worked example: 3 game values and 4 item rewards give (7 - 1) / 5 = 1, so the row's
        // sprite height grows by 110; with 5 or fewer entries it does not grow.
        int addHight = Mathf.Max((gameValues.Count + itemRewards.Count - 1) / 5, 0);

        root.GetComponent<UISprite>().height += (addHight) * 110;

        return m;
    }


    #endregion

    #region UI部件回调
    /// <summary>
    /// 规则点击回调
    /// </summary>
    /// <param name="arg"></param>
    private void onRuleClick(object arg)
    {
        // Tab 0 and any other index use the first rule text; tabs 1 and 2 switch to their own
        // keys.
        RuleTxt txt = new RuleTxt(LanguageCache.Get("rules-activity14-title"), LanguageCache.Get("rules-activity14-content"));
        
        if(currentTabIndex == TAB_DAILYCHARGE)
        {
            txt = new RuleTxt(LanguageCache.Get("rules-activity15-title"), LanguageCache.Get("rules-activity15-content"));
        }
        else if (currentTabIndex == TAB_OPENLOGIN)
        {
            txt = new RuleTxt(LanguageCache.Get("rules-activity16-title"), LanguageCache.Get("rules-activity16-content"));
        }
        
        MainUIManager.getInstence()
          .createPopWindows("prefabs/menucontrol/arenaRuleControl", txt, false);
    }
    
    /// <summary>
    /// 检查活动是否开启
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool checkActivityIsOpen(int index)
    {
        // Maps the tab slot to its activity ID and asks GamerHelper whether that activity is open.
        int specialActivityID = GamerHelper.getSPOpenActivityID(index);
        if (GamerHelper.checkSpecialActivityisOpen(specialActivityID))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The single rebuild path: frees pooled icons, updates which tabs are shown, falls back to the
    /// first open tab if needed, places the selection effect, then runs the init method for the
    /// chosen tab.
    /// </summary>
    private void initTabView()
    {
        if (menu != null)
        {
            // Freeing comes before rebuilding so rows never keep icons from an earlier build.
            this.freeAll();

            updateActivityOpen();

            //如果当前选中的活动关闭了，那么默认开启最早的一个活动
            if (!checkActivityIsOpen(currentTabIndex))
            {
                currentTabIndex = getFirstActivityOpen();
            }

            menu.showMenu(currentTabIndex);


            if (selectEfx == null)
                selectEfx = GameObject.Instantiate(Resources.Load("FX/iconActiveSPSelect")) as GameObject;
            // Reparenting to the chosen tab button and resetting position and scale moves the
            // effect along with the selection.
            selectEfx.transform.parent = menu.tabButton[currentTabIndex].transform;
            selectEfx.transform.localPosition = new Vector3(0, 0, 0);
            selectEfx.transform.localScale = Vector3.one;

            // The closed hint is hidden and the rule button shown here; the tab init methods turn
            // the hint back on when the activity is outside its window.
            NGUItools.ShowGameObject(menu.labelCloseActivityHint, false);
            NGUItools.ShowGameObject(menu.rootRule, true);
            if (currentTabIndex == TAB_CHARGEBACK)
            {
                this.initChargeBack();
            }
            else if (currentTabIndex == TAB_DAILYCHARGE)
            {
                this.initCharge();
            }
            else if (currentTabIndex == TAB_OPENLOGIN)
            {
                this.initLogin();
            }
        }
    }

    /// <summary>
    /// Called for SpecialActivityUpdate, which arrives after the query from onOpenCompleted and
    /// after claim requests; it stops the indicator and leaves the rebuild to Update.
    /// </summary>
    [Observer(NotifyType.SpecialActivityUpdate)]
    public void QueryRewardDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        
        this.needRefresh = true;
    }



    //打开首页的时候，将缓存清楚
    private void initData()
    {
        // Only frees pooled icons when the menu exists, since freeAll reads the menu's charge
        // grid.
        if (this.menu != null)
        {
            this.freeAll();
        }
    }

    #endregion

    #region 系统回调
    /// <summary>
    /// Sends the query for all special activities with -1, after starting the waiting indicator
    /// that QueryRewardDone stops.
    /// </summary>
    private void onOpenCompleted(GameObject go)
    {
        this.initData();

        WaitingManager.getInstance().StartConnecting();
        DataSender.QuerySpecialActivity(-1);
    }

    /// <summary>
    /// Registers every menu button with this manager before setting MenuLoaded, so the first
    /// rebuild in Update finds the handlers in place.
    /// </summary>
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            this.menu = this.window.GetComponent<UIActiveSPMenu>();
            this.menu.registerCloseButton(new OnEvent(this.close));
            this.menu.registerTabButton(new OnEvent(this.onTabClick));
            this.menu.registerRewardButton(new OnEvent(this.onRewardClick));
            this.menu.registerShowRewardClick(new OnEvent(this.onShowRewardClick));
            this.menu.registerLoginGetButton(new OnEvent(this.OnGetLoginReward));
            this.menu.registerChargeClick(new OnEvent(this.onChargeGetClick));
            this.menu.registerRuleClick(new OnEvent(this.onRuleClick));
            this.MenuLoaded = true;
        }
    }

    /// <summary>
    /// arg is the reward ID string set on each login row by transToLoginItem; the popup gets a
    /// five-item list of values, items, null, 0 and the hint text.
    /// </summary>
    private void onShowRewardClick(object arg)
    {
        int rewardID = int.Parse((string)arg);
        RewardSource rewrdSrc = SourceCache<RewardSource>.GetSource(rewardID);

        List<object> argList = new List<object>();

        argList.Add(rewrdSrc.RewardValueList);
        argList.Add(rewrdSrc.RewardItemRewardList);
        argList.Add(null);
        argList.Add(0);
        argList.Add(TxtConstants.TXT_HINTREWARD);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", argList, true);
    }

    /// <summary>
    /// arg has the form "activityID-group", for example "12-3" meaning activity 12 and group 3; the
    /// request is sent only when the player's RewardList holds the reward of that group.
    /// </summary>
    private void onRewardClick(object arg)
    {
        string reward = (string)arg;
        Debug.Log("onRewardClick:" + reward);

        string[] s = reward.Split('-');
        int specialActivityID = int.Parse(s[0]);

        int groupNum = int.Parse(s[1]);
        this.rewardCurrent = null;

        SpecialActivity sp = LocalCache.SpecialActivityList.Find(s1 => s1.SpecialActivityID == specialActivityID);
        if (sp != null)
        {
            SpecialActivityGroup group = sp.Data.GroupList.Find(g => g.Group == groupNum);
            if (group != null)
            {
                Reward src = LocalCache.Gamer.RewardList.Find(r => r.RewardID == group.RewardID);
                if (src != null)
                {
                    this.rewardCurrent = SerializationHelper.DeepClone(src);
                }
            }
        }

        if (this.rewardCurrent != null)
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.GetSpecialActivityReward(specialActivityID, groupNum);
        }
    }

    /// <summary>
    /// arg is the tab index as a string, sent by the menu's tab buttons.
    /// </summary>
    private void onTabClick(object arg)
    {
        if (arg != null)
        {
            string tabName = (string)arg;
            int index = int.Parse(tabName);
            this.showTablist(index);
        }
    }

    #endregion

    #region tab系统
    /// <summary>
    /// Clicking the tab that is already selected does nothing; a new index is stored and a rebuild
    /// is queued.
    /// </summary>
    protected void showTablist(int index)
    {
        if (menu != null)
        {
            if (this.currentTabIndex == index)
            {
                return;
            }
            this.currentTabIndex = index;
            this.updateTablist(index);
        }
    }

    /// <summary>
    /// Only queues a rebuild through needRefresh; the index argument is not used here.
    /// </summary>
    protected void updateTablist(int index)
    {
        if (menu != null)
        {
            this.needRefresh = true;
        }
    }
    #endregion

    //当放弃一个奖励后
    [Observer(NotifyType.RewardRemoveDone)]
    public void refreshReward(GameEvent evt)
    {
        // The event's first argument must be the reward ID as an int; its values and items are
        // shown in a popup with a four-item argument list, without the hint text.
        WaitingManager.getInstance().StopConnecting();

        int rewardId = (int)evt.getArgs()[0];
        RewardSource source = SourceCache<RewardSource>.GetSource(rewardId);

        List<object> argList = new List<object>();
        argList.Add(source.RewardValueList);
        argList.Add(source.RewardItemRewardList);
        argList.Add(null);
        argList.Add(0);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", argList, true);
        // Only the daily-charge and login tabs show claim state that must be redrawn after this
        // event.
        if (currentTabIndex == TAB_DAILYCHARGE || currentTabIndex == TAB_OPENLOGIN)
        {
            needRefresh = true;
        }
        // Sends CheckOnlineReward to all bound listeners after the popup is created.
        ClientNotifier.Instance().NotifyAll(NotifyType.CheckOnlineReward, null);
    }
}
