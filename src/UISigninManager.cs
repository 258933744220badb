/*
 * Drives a tabbed reward window with four kinds of content: daily sign-in, timed online rewards,
 * gift-code exchange and level-up rewards. open asks the UI manager to build the prefab,
 * onInstantiated wires the menu's buttons and sets the loaded flags, and onOpenCompleted builds
 * the current tab. Button handlers send requests through DataSender and start the waiting
 * indicator. Observer-tagged methods receive the server replies, stop the indicator, pop reward
 * boxes and set needRefresh. Update rebuilds the tab from that flag and ticks the online-reward
 * countdown once a second, while pooled hero and equipment widgets are tracked so freeAll can
 * return them before each rebuild and on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using utils;
using CYMEZO.Game;
using DrasaNia.Framework;
using CYMEZO.UIData;
using COTK.Utils;
using ui;

public class UISigninManager : NUIManager
{
    /// <summary>
    /// Prefab name handed to the UI manager in open.
    /// </summary>
    protected const string UI_PREFAB = "UISigninMenu";
    protected GameObject window = null;
    protected UISigninMenu menu = null;
    protected PopIconMessagePanel iconBox = null;
    protected RewardBagIconPrefab bagIcon = null;
    /// <summary>
    /// Tab shown when open gets no tab argument; it starts at TAB_ONLINE and is replaced by the
    /// first entry of open's argument list.
    /// </summary>
    private int currentTabIndex = 1;
    /// <summary>
    /// Set by tab switches and server observers and consumed in Update, which rebuilds the whole
    /// tab once the three loaded flags are true, so several events in one frame cause a single
    /// rebuild.
    /// </summary>
    protected bool needRefresh = false;  
    /// <summary>
    /// Tab indices as used by open's argument and the tab buttons. initTabView handles TAB_ONLINE,
    /// TAB_EXCHANGE and TAB_LEVEL by name; every other value, TAB_REWARD included, is built by
    /// initSign.
    /// </summary>
    protected const int TAB_SIGNIN = 0;
    protected const int TAB_ONLINE = 1;
    protected const int TAB_REWARD = 2;
    protected const int TAB_EXCHANGE = 3;
    protected const int TAB_LEVEL = 4;
    /// <summary>
    /// Indices into a reward item's UIRefrence.objs: entry 0 holds the amount label and entry 1 is
    /// the parent for a hero or equipment widget.
    /// </summary>
    protected const int REWARDITEM_BUTTONGET = 0;
    protected const int REWARDITEM_IMGBG = 1;
    protected const int EXCHANGE_DESCLABEL = 0;
    protected const int EXCHANGE_INPUTLABEL = 1;
    protected const int EXCHANGE_BUTTONGET = 2;
    /// <summary>
    /// Indices into an online reward slot's UIRefrence.objs, read by transToOnlineReward and
    /// refreshOnlineReward.
    /// </summary>
    protected const int ONLINE_REWARD = 0;
    protected const int ONLINE_DESCLABEL = 1;
    protected const int ONLINE_TIMELABEL = 2;
    protected const int ONLINE_RESIMG = 3;
    protected const int ONLINE_BUTTONGET = 4;
    protected const int ONLINE_BUTTONSHOW = 5;
    protected const int ONLINE_HINTSHOW = 6;
    protected const int ONLINE_LIST = 7;
    protected const int ONLINE_GRID = 8;
    /// <summary>
    /// Set together in onInstantiated; Update does no rebuild and no grid reposition until all
    /// three are true.
    /// </summary>
    protected bool MenuLoaded = false;
    protected bool HeadLoaded = false;
    protected bool ItemLoaded = false;

    private bool isSigninInited = false;
    private bool isOnlineInited = false;
    private bool isRewardInited = false;
    private bool isExchangeInited = false;
    
    /// <summary>
    /// Time.time of the last countdown tick, so Update refreshes the online timer at most once a
    /// second.
    /// </summary>
    private float lastTime = 0;
    /// <summary>
    /// Slot holding the reward that can be claimed next; refreshOnlineReward reads its UIRefrence,
    /// so the countdown runs only while this is set. initOnline clears it before choosing slots.
    /// </summary>
    private GameObject activeOnlineReward = null;
    /// <summary>
    /// Deep copy of the special-activity reward being claimed, kept for the popup shown in
    /// refreshReward after the server has removed the original.
    /// </summary>
    private Reward rewardCurrent = null;
    /// <summary>
    /// Level reward ID waiting for a RewardGet reply; -1 means none pending, and RewardGet then
    /// shows nothing.
    /// </summary>
    private int rewardCurrentID = -1;
    /// <summary>
    /// True when the window was opened on the sign-in tab; drives showSignin and the highlight
    /// effect on the next sign day.
    /// </summary>
    private bool isSignin = false;
    private GameObject efx = null;
    /// <summary>
    /// Optional callback from the second entry of open's argument, invoked in destory.
    /// </summary>
    private OnEvent closeCallBack = null;

    /// <summary>
    /// Widgets taken from ComponentCache while building reward displays; freeAll gives them back to
    /// the pool.
    /// </summary>
    private List<GameObject> equipmentCache = new List<GameObject>();
    private List<GameObject> heroCache = new List<GameObject>();


    //释放掉所有的缓存
    private void freeAll()
    {
        // Scale is reset to one before each widget goes back to the pool so the next user gets it
        // at its natural size; both lists are cleared afterwards so a later call cannot pool the
        // same objects again.
        foreach (GameObject go in equipmentCache)
        {
            go.transform.localScale = Vector3.one;
            ui.ComponentCache.GetInstance().Pool<EquipItemComponent>(go);
        }
        foreach (GameObject go in heroCache)
        {
            go.transform.localScale = Vector3.one;
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(go);
        }
        heroCache.Clear();
        equipmentCache.Clear();
    }

    /// <summary>
    /// Frame in which initOnline laid out the slots, or -1 when nothing is pending; Update
    /// repositions onlineGrid on a later frame and resets it, so a value of 100 is acted on at
    /// frame 101 or later.
    /// </summary>
    private int frameCount = -1;
    private void Update()
    {
        // Order per frame: a pending rebuild, then the deferred grid reposition, then the
        // countdown tick.
        if (MenuLoaded && HeadLoaded && ItemLoaded)
        {
            if (needRefresh)
            {
                initTabView();
                needRefresh = false;
            }
            if (frameCount != -1 && frameCount < Time.frameCount)
            {
                frameCount = -1;
                if (currentTabIndex == TAB_ONLINE)
                {
                    menu.onlineGrid.repositionNow = true;
                }
            }
        }
        if (currentTabIndex == TAB_ONLINE)
        { 
            // Ticks only while a claimable slot exists; with lastTime 10.2 the next refresh
            // happens once Time.time reaches 11.2.
            if(activeOnlineReward != null && Time.time - lastTime >= 1)
            {
                lastTime = Time.time;
                refreshOnlineReward();
            }
        }
    }


    //显示
    public override void open(object arg)
    {
	    // Registers this instance's Observer methods with the notifier; destory unbinds them.
	    COTK.ClientNotifier.Instance().Bind<UISigninManager>(this);
        // arg must be a List<object> whose entry 0 is a boxed int tab index and entry 1 an
        // optional OnEvent; a null entry 0 keeps the previous tab.
        if (arg != null)
        {
            List<object> argList = (List<object>)arg;
            if (argList[0] != null)
            {
                currentTabIndex = (int)argList[0];
            }
            //回调监听，用于隐藏左上角信息栏时监听
            if (argList.Count > 1 && argList[1] != null)
            {
                closeCallBack = (OnEvent)argList[1];
            }
        }

        // isSignin is set true only here and never reset, so once opened on sign-in it stays true
        // for later open calls.
        if (currentTabIndex == TAB_SIGNIN)
        {
            isSignin = true;
        }

        // onInstantiated assigns menu and onOpenCompleted builds the tab; every init method does
        // nothing while menu is still null.
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, 
            new OnOpenComplete(onOpenCompleted), 
            new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated) }, anchor, true);
    }

    //关闭
    public override void destory(object arg)
    {
        // Teardown unbinds the observers first, then returns pooled widgets and the online grid's
        // children before the menu closes, and finally runs the caller's callback and destroys
        // this manager's object.
        COTK.ClientNotifier.Instance().Unbind<UISigninManager>(this);
        this.menu.signinList.GetComponent<UIScrollView>().ResetPosition();
        if (this.efx != null)
        {
            GameObject.Destroy(this.efx);
        }
        freeAll();
        // Hands the online grid's children to NGUItools.freeCacheChildern with
        // menu.cacheOnlineRoot, as initTabView does before each rebuild.
        NGUItools.freeCacheChildern(menu.onlineGrid.gameObject, menu.cacheOnlineRoot);
        // 函数中将直接清除iconBox
        if (iconBox != null)
        {
            iconBox.close(null);
        }
        if (menu != null)
        {
            menu.close();
        }


		// 左侧按钮重排通知
        if(closeCallBack != null)
		{
			closeCallBack(null);
		}
		GameObject.Destroy(base.gameObject);
    }


    //隐藏
    public override void hide(object arg)
    {
        // Only closes the menu; observers stay bound and pooled widgets stay held, unlike destory.
        if (menu != null)
        {
            menu.close();
        }
    }


    //刷新
    public override void reopen(object arg)
    {
        // Passes null, so the tab, isSignin and closeCallBack from the earlier open are kept.
        open(null);
    }

    ////////////////////////////////////////////////////////////////////////////在线奖励////////////////////////////////////////////////////////////////////////////////////////
    private void initOnline()
    {
        if (menu != null)
        {
            //给没有开启的礼包加上提示
            activeOnlineReward = null;

            // DailyOnlineRewardTimes is treated as the number already claimed today: an index
            // below it is skipped, an index equal to it is the active reward and higher ones are
            // shown as upcoming.
            int maxHave = LocalCache.Gamer.DailyOnlineRewardTimes;
            List<RewardSource> rsList = SourceCache<RewardSource>.GetSourceList().ToList();
            rsList = rsList.FindAll((RewardSource r) => { return r.Type == RewardType.OnlineReward; });
            int totalCount = rsList.Count;

            int itemIndex = 0;
            bool first = true;
            // Example with 3 claimed and 6 online sources: i 0 to 2 are skipped, i 3 fills slot 0
            // as active and first, i 4 fills slot 1 as upcoming, and i 5 ends the loop because two
            // slots are used.
            for (int i = 0; i < totalCount; i++)
            {
                bool active = false;
                bool opened = false;
                if (maxHave < i)
                {
                    //已经过了最大能领取的
                }
                else if (maxHave == i)
                {
                    active = true;
                }
                else
                {
                    opened = true;
                    continue;
                }

                if (itemIndex >= 2)
                {
                    break;
                }

                // Sources are matched by CompareValue i+1, so index 3 shows the source whose
                // CompareValue is 4; the order of the filtered list is not used.
                RewardSource r = rsList.Find((RewardSource s) => { return s.CompareValue == (i+1); });
                Transform item = menu.onlineItems[itemIndex].transform;
                NGUITools.MarkParentAsChanged(item.gameObject);
                transToOnlineReward(item.gameObject, r,active,opened,first, i);
                first = false;
                itemIndex++;
            }

            // Slots past the filled ones are hidden, and the hint label shows only when nothing
            // was filled, which happens once the claimed count reaches the number of online
            // sources.
            for (int i = 0; i < menu.onlineItems.Length; i++)
            {
                if (i < itemIndex)
                {
                    menu.onlineItems[i].SetActive(true);
                }
                else
                {
                    menu.onlineItems[i].SetActive(false);
                }
            }

            if (itemIndex > 0)
            {
                NGUItools.ShowGameObject(menu.OnlineHintLabel, false);
            }
            else
            {
                NGUItools.ShowGameObject(menu.OnlineHintLabel, true);
            }

            // Records the frame so Update repositions onlineGrid on a later frame.
            frameCount = Time.frameCount;
            isOnlineInited = true;
        }
    }

    /// <summary>
    /// Fills one online slot: both buttons carry the reward ID as a string for onOnlineClick and
    /// onShowRewardClick, visibility reflects active or upcoming, and the slot's grid is rebuilt
    /// with one widget per resource value, hero reward and other item.
    /// </summary>
    private void transToOnlineReward(GameObject obj, RewardSource src,bool isActive,bool isOpened,bool isFirst,int index)
    {
        UIRefrence r = obj.GetComponent<UIRefrence>();
        r.objs[ONLINE_BUTTONGET].GetComponent<UIButtonMessageWithArg>().args = src.RewardID + string.Empty;
        r.objs[ONLINE_BUTTONSHOW].GetComponent<UIButtonMessageWithArg>().args = src.RewardID + string.Empty;
        // Button sprite is named after the source index, so index 3 uses the sprite "3".
        r.objs[ONLINE_BUTTONSHOW].GetComponent<UISprite>().spriteName = string.Empty + index;
       
        // Both start hidden; only the active slot turns them back on.
        NGUItools.ShowGameObject(r.objs[ONLINE_RESIMG], false);
        NGUItools.ShowGameObject(r.objs[ONLINE_BUTTONGET], false);

        if (!isOpened)
        {
            if (isActive)
            {
                // Assigned before refreshOnlineReward, which reads this field, so the first
                // countdown is drawn at once.
                activeOnlineReward = obj;
                NGUItools.ShowGameObject(r.objs[ONLINE_RESIMG], true);
                NGUItools.ShowGameObject(r.objs[ONLINE_BUTTONGET], true);
                NGUItools.SpriteChangeToGrey(r.objs[ONLINE_BUTTONGET], false);
                r.objs[ONLINE_HINTSHOW].GetComponent<UILabel>().text = string.Empty;
                refreshOnlineReward();
            }
            else
            {
                NGUItools.SpriteChangeToGrey(r.objs[ONLINE_BUTTONGET], false);
                r.objs[ONLINE_HINTSHOW].GetComponent<UILabel>().text = model.TxtConstants.TXT_NEXTONLINEREWARDHINT;
            }
        }
       
       
        // Only the active slot's get button takes clicks; refreshOnlineReward disables it again
        // while the timer is still running.
        r.objs[ONLINE_BUTTONGET].collider.enabled = isActive;

        if (isFirst)
        {
            r.objs[ONLINE_DESCLABEL].GetComponent<UILabel>().text = model.TxtConstants.TXT_FIRSTONLINEREWARD;
        }
        else
        {
            r.objs[ONLINE_DESCLABEL].GetComponent<UILabel>().text = model.TxtConstants.TXT_NEXTONLINEREWARD;
        }

        // The source is fetched again by RewardID and its two lists drive the widgets built below.
        RewardSource newR = SourceCache<RewardSource>.GetSource(src.RewardID);
        List<GameObject> rewardItems = new List<GameObject>();

        List<GameValue> vlist = newR.RewardValueList;
        if (vlist.Count > 0)
        {
            foreach (GameValue v in vlist)
            {
                // Each resource value gets a copy of menu.resItem whose sprite is looked up in
                // MenuData.ResName by the value's type number and whose label reads like "x500".
                GameObject item = GameObject.Instantiate(menu.resItem) as GameObject;
                UISprite sp = item.GetComponent<UISprite>();
                sp.spriteName = MenuData.ResName[(int)v.Type];
                UIRefrence rr = item.GetComponent<UIRefrence>();
                UILabel label = rr.objs[REWARDITEM_BUTTONGET].GetComponent<UILabel>();
                label.text = "x" + v.Value;
                rewardItems.Add(item);
            }
        }

        List<ItemReward> rlist = newR.RewardItemRewardList;
        if (rlist.Count > 0)
        {
            List<GameObject> removeContainer = new List<GameObject>();
            // Hero rewards get a pooled HeroHeadComponent, tracked in heroCache, placed at the
            // origin of the item's REWARDITEM_IMGBG child with its level info hidden.
            List<ItemReward> itemList = ItemHelper.getHeroRewards(rlist);
            if (itemList.Count > 0)
            {
                foreach (ItemReward ir in itemList)
                {
                    GameObject item = GameObject.Instantiate(menu.resItem) as GameObject;
                    
                    GameObject hero = ComponentCache.GetInstance().Take<HeroHeadComponent>(menu.gameObject).gameObject;
                    heroCache.Add(hero);
                    HeroHeadComponent eip = hero.GetComponent<HeroHeadComponent>();
                    model.hero.HeroContainer c = HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(ir), 0,0, null, ir.ItemID);
                    eip.setHero(c);
                    eip.levelInfo.gameObject.SetActive(false);
                    UISprite sp = item.GetComponent<UISprite>();
                    sp.spriteName = string.Empty;
                    UIRefrence rr = item.GetComponent<UIRefrence>();
                    UILabel label = rr.objs[REWARDITEM_BUTTONGET].GetComponent<UILabel>();
                    label.text = "x" + ir.Number;
                    hero.transform.parent = rr.objs[REWARDITEM_IMGBG].transform;
                    hero.transform.localPosition = Vector3.zero;
                    hero.transform.localScale = Vector3.one;
                    rewardItems.Add(item);
                }
            }

            removeContainer.Clear();
            // Non-hero rewards get a pooled EquipItemComponent built from a one-count item and
            // tracked in equipmentCache; the label carries the reward's number.
            List<ItemReward> itemList_notHero = ItemHelper.getItemRewards(rlist);
            if (itemList_notHero.Count > 0)
            {
                foreach (ItemReward ir in itemList_notHero)
                {
                    GameObject item = GameObject.Instantiate(menu.resItem) as GameObject;
                    GameObject equipment = ComponentCache.GetInstance().Take<EquipItemComponent>(menu.gameObject).gameObject;
                    equipmentCache.Add(equipment);
                    EquipItemComponent eip = equipment.GetComponent<EquipItemComponent>();
                    Item it = ItemHelper.createItem(ItemHelper.getItemRewardRealID(ir), 1);
                    eip.setEquipItem(it, 1);
                    eip.setLabel(string.Empty, Color.white);
                    UISprite sp = item.GetComponent<UISprite>();
                    sp.spriteName = string.Empty;
                    UIRefrence rr = item.GetComponent<UIRefrence>();
                    UILabel label = rr.objs[REWARDITEM_BUTTONGET].GetComponent<UILabel>();
                    label.text = "x" + ir.Number;
                    equipment.transform.parent = rr.objs[REWARDITEM_IMGBG].transform;
                    equipment.transform.localPosition = Vector3.zero;
                    equipment.transform.localScale = Vector3.one;
                    rewardItems.Add(item);
                }
            }
        }

        // Destroy only takes effect at the end of the frame, so DetachChildren empties the grid
        // now and the reposition below lays out only the new items.
        for (int i = 0; i < r.objs[ONLINE_GRID].transform.childCount; i++)
        {
            Transform rItem = r.objs[ONLINE_GRID].transform.GetChild(i);
            GameObject.Destroy(rItem.gameObject);
        }
        r.objs[ONLINE_GRID].transform.DetachChildren();

        // New items are parented at the grid's origin with unit scale, and the grid is flagged to
        // lay them out.
        foreach (GameObject o in rewardItems)
        {
            o.transform.parent = r.objs[ONLINE_GRID].transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            NGUITools.MarkParentAsChanged(o);
        }

        r.objs[ONLINE_GRID].GetComponent<UIGrid>().repositionNow = true;
    }

    private void refreshOnlineReward()
    {
        // Updates the active slot against the stored next-reward time: before it, the button is
        // shown but unclickable with a countdown; once reached, the button turns white and
        // clickable and the timer image is hidden.
        UIRefrence r = activeOnlineReward.GetComponent<UIRefrence>();
        if (LocalCache.Server.ServerTime.CompareTo(UIDataManager.getInstance().getNextOnlineReward()) < 0)
        {
            // Example: next reward at 12:05:00 and server time 12:03:30 give a 90-second span for
            // the time label.
            TimeSpan timeSpan = UIDataManager.getInstance().getNextOnlineReward() - LocalCache.Server.ServerTime;
            NGUItools.ShowGameObject(r.objs[ONLINE_BUTTONGET], true);
            NGUItools.SpriteChangeToGrey(r.objs[ONLINE_BUTTONGET], false);
            r.objs[ONLINE_BUTTONGET].collider.enabled = false;
            // The active check keeps SetActive from being called on every tick.
            if (!r.objs[ONLINE_RESIMG].active) {
                r.objs[ONLINE_RESIMG].SetActive(true);
            }

            r.objs[ONLINE_TIMELABEL].GetComponent<UILabel>().text = TimeSpanHelpers.FormatMMSS(timeSpan);
        }
        else
        {
            NGUItools.SpriteChangeToColor(r.objs[ONLINE_BUTTONGET], Color.white, false);
            NGUItools.ShowGameObject(r.objs[ONLINE_BUTTONGET], true);
            r.objs[ONLINE_BUTTONGET].collider.enabled = true;

            if (r.objs[ONLINE_RESIMG].active)
            {
                r.objs[ONLINE_RESIMG].SetActive(false);
            }
            
        }

    }
    ////////////////////////////////////////////////////////////////////////////在线奖励////////////////////////////////////////////////////////////////////////////////////////
    private void initExchange()
    {
        // The exchange tab needs no per-open data; the flag only stops this from running twice,
        // and the typed code is read in onExchangeClick.
        if (menu != null)
        {
            if (isExchangeInited)
            {
                return;
            }
            isExchangeInited = true;
        }
    }
    ////////////////////////////////////////////////////////////////////////////领奖//////////////////////////////////////////////////////////////////////////////////////////
    private void freeRewardCache()
    {
        if (menu != null)
        {

        }
    }
    ////////////////////////////////////////////////////////////////////////////领奖//////////////////////////////////////////////////////////////////////////////////////////
    private void initLevel()
    {
        if (menu != null)
        {
            // Level-up sources sorted ascending by CompareValue, the number later shown through
            // menu.setLevel.
            List<RewardSource> rlist = SourceCache<RewardSource>.GetSourceList().ToList().FindAll((RewardSource r) => { return r.Type == RewardType.LevelUpReward; });
            rlist.Sort(new SortComparator<RewardSource, int>((RewardSource q) => { return q.CompareValue; }));

            // Pending rewards in the player's list whose ID belongs to a level-up source; these
            // can be claimed now.
            List<Reward> canGetRewardList = LocalCache.Gamer.RewardList.FindAll(r => rlist.Has(s => s.RewardID == r.RewardID));
            RewardSource canGetReward = null;
            UIRefrence lvRef = menu.btnGetLvReward.GetComponent<UIRefrence>();
            bool hasHistoryButNotGet = false;

            // With claimable rewards the one with the lowest CompareValue is offered: pending
            // rewards for 10 and 20 put the reward ID for 10 on both the get and the check button.
            if (canGetRewardList != null && canGetRewardList.Count > 0)
            {
                List<RewardDataItem> rdiList = new List<RewardDataItem>();
                foreach (Reward reward in canGetRewardList)
                {
                    RewardDataItem ri = new RewardDataItem(reward);
                    rdiList.Add(ri);
                }
                rdiList.Sort(new SortComparator<RewardDataItem, int>((RewardDataItem q) => { return q.source.CompareValue; }));
                menu.btnGetLvReward.collider.enabled = true;
                menu.btnGetLvReward.GetComponent<TweenScale>().enabled = true;
                menu.btnGetLvReward.GetComponent<UIButtonMessageWithArg>().args = string.Empty + rdiList[0].reward.RewardID;
                menu.btnCheckLvReward.GetComponent<UIButtonMessageWithArg>().args = string.Empty + rdiList[0].reward.RewardID;
                lvRef.objs[0].SetActive(true);

                menu.setLevel(string.Empty + rdiList[0].source.CompareValue);
                menu.rootLevelOpenHint.SetActive(true);
                menu.rootLevelNextHint.SetActive(false);
            }
            else
            {
                // Nothing claimable: the get button is disabled and the first source in
                // CompareValue order with no history entry is previewed; when every level reward
                // has history, only the hint shows.
                menu.btnGetLvReward.collider.enabled = false;
                menu.btnGetLvReward.GetComponent<TweenScale>().enabled = false;
                lvRef.objs[0].SetActive(false);

                foreach (RewardSource rewardSrc in rlist)
                {
                    RewardHistory rh = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == rewardSrc.RewardID);
                    if(rh == null)
                    {
                        canGetReward = rewardSrc;
                        hasHistoryButNotGet = true;
                        break;
                    }
                }

               
                if (canGetReward != null)
                {
                    menu.rootLevelReward.SetActive(true);
                    menu.hintLevel.SetActive(false);
                    menu.setLevel(string.Empty + canGetReward.CompareValue);
                    menu.btnCheckLvReward.GetComponent<UIButtonMessageWithArg>().args = string.Empty + canGetReward.RewardID;
                }
                else
                {
                    menu.hintLevel.SetActive(true);
                    menu.rootLevelReward.SetActive(false);
                }


                menu.rootLevelOpenHint.SetActive(false);
                menu.rootLevelNextHint.SetActive(true);
            }

        }
    }
    ////////////////////////////////////////////////////////////////////////////签到////////////////////////////////////////////////////////////////////////////////////////
    private void initSign()
    {
        if (menu != null)
        {
            menu.setSignHint(LanguageCache.Get("signin-title"));
            // ContinueSignDay is compared with CompareValues built as month×100+day, so 305 stands
            // for day 5 of month 3 and the label shows 305 % 100 = 5.
            int times = LocalCache.Gamer.ContinueSignDay;
            int nextSignDay = LocalCache.Gamer.ContinueSignDay;
            int totalDay = 31;
            menu.setSignTimes(string.Format("{0}", times % 100));

            List<RewardSource> rlist = SourceCache<RewardSource>.GetSourceList().ToList();
            rlist = rlist.FindAll((RewardSource r) => { return r.Type == RewardType.Sign; });

            // With no sign due, nextSignDay stays at the current count; with one due it comes from
            // getNextSignDay for the following day.
            if (!TimeUtil.checkNeedSign())
            {
            }
            else
            {
                nextSignDay = TimeUtil.getNextSignDay(LocalCache.Gamer.ContinueSignDay + 1);
            }

            // Always 31 slots; a day with no source for this month's code is drawn as an empty
            // slot by the else branch.
            for (int i = 0; i < totalDay; ++i)
            {
                string num = string.Empty;
                bool present = true;
                bool needEffect = false;
                RewardSource r = rlist.Find(s => s.CompareValue == (TimeUtil.ServerRenewTime().Month * 100 + i + 1));
                if (r != null)
                {
                    // A day counts as present when its code does not exceed the count: with times
                    // 305, days 301 to 305 are present and 306 onward are not.
                    if (r.CompareValue > times)
                    {
                        present = false;
                    }
                    GameObject bagReward = null;

                    // The highlight effect goes only on the next sign day, and only when the
                    // window was opened on the sign-in tab.
                    if (r.CompareValue == nextSignDay && isSignin)
                    {
                        needEffect = true;
                    }

                    List<ItemReward> itemList = r.RewardItemRewardList;
                    List<GameValue> valueList = r.RewardValueList;
                    // A resource value takes precedence over items, and only the first value is
                    // shown, by type number and amount.
                    if (valueList.Count > 0)
                    {
                        GameValue gv = valueList[0];
                        num = "x" + gv.Value;
                        menu.updateSignItem(i, (int)gv.Type,0, present, bagReward, num,null ,r.CompareValue, needEffect,r.RelatedValue);
                    }
                    else if (itemList.Count > 0)
                    {
                        // Otherwise the first hero reward is shown as a non-clickable pooled head
                        // with its star level; if there is none, the first non-hero item is shown
                        // with its count. Each loop stops after one widget.
                        GameObject rewardItem = null;
                        List<ItemReward> heroList = ItemHelper.getHeroRewards(itemList);
                        foreach (ItemReward hero in heroList)
                        {
                            GameObject item = ComponentCache.GetInstance().Take<HeroHeadComponent>(menu.gameObject).gameObject;
                            heroCache.Add(item);
                            HeroHeadComponent eip = item.GetComponent<HeroHeadComponent>();
                            model.hero.HeroContainer c = HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(hero), 0, 0 ,null ,hero.ItemID);
                            eip.setHeadWithArgs(c, null);
                            eip.setLabel(string.Empty, Color.white);
                            eip.collider.enabled = false;
                            rewardItem = item;
                            menu.updateSignItem(i, -1, c.Hero.Data.StarLevel, present, rewardItem, num, null, r.CompareValue, needEffect, r.RelatedValue);                            
                            break;
                        }
                        if(rewardItem == null)
                        {
                            List<ItemReward> itemList_item = ItemHelper.getItemRewards(itemList);
                            foreach (ItemReward item in itemList_item)
                            {
                                GameObject equipment = ComponentCache.GetInstance().Take<EquipItemComponent>(menu.gameObject).gameObject;
                                equipmentCache.Add(equipment);
                                EquipItemComponent eip = equipment.GetComponent<EquipItemComponent>();
                                Item it = ItemHelper.createItem(ItemHelper.getItemRewardRealID(item), 1);
                                eip.setEquipItem(it, 1);
                                eip.setLabel(string.Empty, Color.white);
                                eip.setNameLabel(string.Empty, Color.white);
                                num = "x" + item.Number;
                                eip.collider.enabled = false;
                                rewardItem = equipment;
                                menu.updateSignItem(i, -1, 0, present, rewardItem, num, null, r.CompareValue, needEffect, r.RelatedValue);
                                break;
                            }
                        }
                    }
                    


                    if ((i + 1) > times)
                    {
                        present = false;
                    }
                }
                else
                {

                    menu.updateSignItem(i, -1,0, false,null, string.Empty,null, 0, false, 0);
                }              
            }

            // Scrolls so the current day is in view: day 26 gives (25/5)-3 = 2 steps of 103 units,
            // while days 0 to 20 give no offset because Mathf.Max clamps at zero.
            int index = Mathf.Max(((times % 100  - 1) / 5) - 3,0);
            menu.signinList.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, index * 103, 0));
            isSigninInited = true;
        }
    }
    /// <summary>
    /// Rebuilds the current tab from scratch and refreshes the gem and money counters; called from
    /// onOpenCompleted and from Update when needRefresh is set.
    /// </summary>
    private void initTabView()
    {
        if (menu != null)
        {
            // Widgets from the previous build go back to the pool first, since each init takes
            // fresh ones.
            freeAll();
            NGUItools.freeCacheChildern(menu.onlineGrid.gameObject, menu.cacheOnlineRoot);

            menu.showTab(currentTabIndex);
            // Showing the online or exchange tab resets the sign-in scroll and destroys efx; the
            // level tab leaves both as they are.
            if (currentTabIndex == TAB_ONLINE)
            {
                menu.signinList.GetComponent<UIScrollView>().ResetPosition();
                if (this.efx != null)
                {
                    GameObject.Destroy(this.efx);
                }
                initOnline();
            }
            else if (currentTabIndex == TAB_EXCHANGE)
            {
                menu.signinList.GetComponent<UIScrollView>().ResetPosition();
                if (this.efx != null)
                {
                    GameObject.Destroy(this.efx);
                }
                initExchange();
            }
            else if (currentTabIndex == TAB_LEVEL)
            {
                initLevel();
            }
            else
            {
                initSign();
            }
            // Money is the Money entry of the player's value list, or 0 when it is missing; gems
            // come from RMB.
            GameValue moneyGameValue = LocalCache.Gamer.ValueList.Find(p => p.Type == GameValueType.Money);
            int val = 0;
            if (moneyGameValue != null)
            {
                val = moneyGameValue.Value;
            }
            menu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
            menu.setMoneyNum(string.Empty + val);
        }
    }

    [COTK.Observer(COTK.NotifyType.GamerChangeRMB)]
    public void onGamerChangeRMB(model.GameEvent evt)
    {
        // Keeps the gem counter current between rebuilds; does nothing before the menu exists.
        if (menu == null)
        {
            return;
        }
        menu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
    }

    [COTK.Observer(COTK.NotifyType.GamerChangeMoney)]
    public void onGamerChangeMoney(model.GameEvent evt)
    {
        if (menu == null)
        {
            return;
        }
        // Same lookup as in initTabView, with 0 when there is no Money entry.
        GameValue moneyGameValue = LocalCache.Gamer.ValueList.Find(p => p.Type == GameValueType.Money);
        int val = 0;
        if (moneyGameValue != null)
        {
            val = moneyGameValue.Value;
        }
        menu.setMoneyNum(string.Empty + val);
    }

    private void initData()
    {
        // Returns pooled widgets only once the menu exists.
        if (menu != null)
        {
            freeAll();
        }
    }

    //打开完成
    private void onOpenCompleted(GameObject go)
    {
        // Clears leftovers before the first build of the current tab.
        this.initData();
        this.initTabView();
    }


    //创建
    private void onInstantiated(GameObject window)
    {
        // Keeps the built window and its UISigninMenu, wires every button to a handler here and
        // sets all three loaded flags so Update may rebuild.
        this.window = window;
        if (this.window != null)
        {
            this.menu = this.window.GetComponent<UISigninMenu>();

            this.menu.registerSignButton(new OnEvent(this.onSignClick));
            this.menu.registerDescButton(new OnEvent(this.onDescClick));
            this.menu.registerCloseButton(new OnEvent(this.close));
            this.menu.registerTabButton(onTabClick);
            this.menu.registerOnlineButton(onOnlineClick);
            this.menu.registerRewardButton(onRewardClick);
            this.menu.registerExchangeButton(onExchangeClick);
            // Both show buttons use onShowRewardClick, which expects the reward ID as a string.
            this.menu.registerShowRewardClick(onShowRewardClick);
            this.menu.registerShowLevelRewardClick(onShowRewardClick);
            this.menu.registerLevelRewardClick(onGetLevelRewardClick);

            MenuLoaded = true;
            HeadLoaded = true;
            ItemLoaded = true;
            if (isSignin)
            {
                menu.showSignin(true);
            }
            else
            {
                menu.showSignin(false);
            }
        }
    }

    
    ////////////////////////////////////////////////////////////////////////////通用////////////////////////////////////////////////////////////////////////////////////////

    private void onShowRewardClick(object arg)
    {
        // Arg is the reward ID as a decimal string such as "1001"; the popup list holds values,
        // items, null, 0 and a hint title, in that order.
        int rewardID = int.Parse((string)arg);
        RewardSource rs = SourceCache<RewardSource>.GetSource(rewardID);
        List<object> argList = new List<object>();
        argList.Add(rs.RewardValueList);
        argList.Add(rs.RewardItemRewardList);
        argList.Add(null);
        argList.Add(0);
        argList.Add(model.TxtConstants.TXT_HINTREWARD);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", argList, true, false);
    }
    ////////////////////////////////////////////////////////////////////////////兑换礼包////////////////////////////////////////////////////////////////////////////////////////
    private void onExchangeClick(object arg)
    {
        // Sends the typed code only when the label is not empty; the reply arrives in
        // GetExchangeReward, which stops the waiting indicator.
        if (menu != null && menu.LabelExchange != null && !menu.LabelExchange.text.Equals(string.Empty))
        {
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.GetExchangeReward(menu.LabelExchange.text);
        }
    }
    ////////////////////////////////////////////////////////////////////////////兑换礼包////////////////////////////////////////////////////////////////////////////////////////
    [COTK.Observer(COTK.NotifyType.GetExchangeReward)]
    public void GetExchangeReward(model.GameEvent evt)
    {
        // The indicator stops even for a null event; otherwise args[0] is the granted reward ID.
        WaitingManager.getInstance().StopConnecting();
        if (evt == null)
        {
            return;
        }
        int rewardID = (int)evt.getArgs()[0];
        showGetReward(rewardID);
    }
    ////////////////////////////////////////////////////////////////////////////兑换礼包////////////////////////////////////////////////////////////////////////////////////////

    private void showGetReward(int rewardID)
    {
        // Pops the reward box for a source ID with four entries and no hint title; an unknown ID
        // shows nothing.
        RewardSource rs = SourceCache<RewardSource>.GetSource(rewardID);
        if (rs != null)
        {
            List<object> alist = new List<object>();
            // 奖励
            alist.Add(rs.RewardValueList);
            alist.Add(rs.RewardItemRewardList);
            // 徽章
            alist.Add(null);
            alist.Add(0);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", alist, true, false);
        }
    }


    ////////////////////////////////////////////////////////////////////////////领取奖励////////////////////////////////////////////////////////////////////////////////////////
    [COTK.Observer(COTK.NotifyType.RewardGet)]
    public void RewardGet(model.GameEvent evt)
    {
        // Handles only replies to onGetLevelRewardClick: without a pending ID the event just stops
        // the indicator. On success the popup shows, the tab rebuilds on the next frame and the
        // pending ID is cleared.
        WaitingManager.getInstance().StopConnecting();
        if (rewardCurrentID == -1)
        {
            return;
        }
        if (evt == null)
        {
            return;
        }
        showGetReward(rewardCurrentID);
        needRefresh = true;
        rewardCurrentID = -1;
    }
    private void onGetLevelRewardClick(object arg)
    {
        // Stored before sending so RewardGet can tell this request's reply apart from others.
        int RewardID = int.Parse((string)arg);
        WaitingManager.getInstance().StartConnecting();
        rewardCurrentID = RewardID;
        COTK.Controllers.DataSender.GetReward(RewardID);
    }
    ////////////////////////////////////////////////////////////////////////////领取奖励////////////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////////////永久节日////////////////////////////////////////////////////////////////////////////////////////
    private void onRewardClick(object arg)
    {
        // Arg is "activityID-group", so "12-3" gives activity 12 and group 3.
        string combine = (string)arg;
        Debug.Log("onRewardClick:" +combine);
        string[] seq = combine.Split('-');
        int specialActivityID = int.Parse(seq[0]);
        int groupNum = int.Parse(seq[1]);

        rewardCurrent = null;

        SpecialActivity activity = LocalCache.SpecialActivityList.Find(s => s.SpecialActivityID == specialActivityID);
        if (activity != null)
        {
            SpecialActivityGroup group = activity.Data.GroupList.Find(g => g.Group == groupNum);
            if (group != null)
            {
                // The player's reward for that group is deep-cloned so refreshReward can still
                // show it after the server removes the original; without a match no request is
                // sent.
                Reward rd = LocalCache.Gamer.RewardList.Find(r => r.RewardID == group.RewardID);
                if (rd != null)
                {
                    rewardCurrent = rd.DeepClone<Reward>();
                }
            }
        }
        if (rewardCurrent != null)
        {
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.GetSpecialActivityReward(specialActivityID, groupNum);
        }
    }

    private void onOnlineClick(object arg)
    {
        // The reply comes back through getOnlineReward and refreshOnlineReward(evt).
        int rewardID = int.Parse((string)arg);
        WaitingManager.getInstance().StartConnecting();
        COTK.Controllers.DataSender.GetOnlineReward(rewardID);
    }

    //////////////////////////////////////////////////////////////////////////////在Tab//////////////////////////////////////////////////////////////////////////////////
    private void onTabClick(object arg)
    {
        // Arg is the tab index as a string; showTablist ignores a click on the current tab.
        if (arg != null)
        {
            string rewardID = (string)arg;
            int tabIndex = int.Parse(rewardID);
            showTablist(tabIndex);
        }
    }


    //签到
    private void onSignClick(object arg)
    {
        // Arg is the clicked day's code as a string. When a sign is due and it matches the next
        // sign day, the main menu's GamerQuerySign is called; any other day opens a popup for its
        // reward with onIconBoxClick as callback.
        int days = int.Parse((string)arg);
        bool needUpdate = true;
        if (!TimeUtil.checkNeedSign())
        {
        }
        else
        {
            int nextSignDay = TimeUtil.getNextSignDay(LocalCache.Gamer.ContinueSignDay + 1);
            if (days == nextSignDay)
            {
                UIDataManager.getInstance().getMainMenu().GamerQuerySign(true, false);
                needUpdate = false;
            }
        }

        if (needUpdate)
        {
            RewardSource r = ItemHelper.getRewardSource(RewardType.Sign, days);
            if (r != null)
            {
                List<object> argsList = new List<object>();
                argsList.Add(r);
                argsList.Add(new OnEvent(onIconBoxClick));
                argsList.Add(days);
                iconBox = (PopIconMessagePanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/iconMessageMenuControl", argsList, false, false);
            }
        }
    }

    [COTK.Observer(COTK.NotifyType.GamerSign)]
    public void signOver(model.GameEvent evt)
    {
        // Rebuilds only when on the sign-in tab, so the new count redraws the slots.
        if (currentTabIndex == TAB_SIGNIN)
        {
            needRefresh = true;
        }
    }

    //签到图标框
    private void onIconBoxClick(object arg)
    {
        // Closes the popup; if it passes back a RewardSource whose RelatedValue exceeds the
        // player's VIP level, the main menu's OnBuyGemClick is invoked.
        if (iconBox != null)
        {
            iconBox.close(null);
            if (arg != null)
            {
                RewardSource r = (RewardSource)arg;
                if (LocalCache.Gamer.VIPLevel < r.RelatedValue)
                {
                    UIDataManager.getInstance().getMainMenu().OnBuyGemClick(null);
                }
            }
        }
    }


    //说明
    private void onDescClick(object arg)
    {
        // Single-button message box holding the sign-in description.
        MessageBoxManager.getInstance().Choose(string.Empty, model.TxtConstants.TXT_SIGNDESC, model.TxtConstants.TXT_YES, string.Empty, null, null, null, 1, null, null);
    }

    protected void showTablist(int index)
    {
        if (menu != null)
        {
            // Re-selecting the current tab returns early so it is not rebuilt.
            if (currentTabIndex == index)
            {
                return;
            }
            currentTabIndex = index;
            updateTablist(index);
        }
    }

    protected void updateTablist(int index)
    {
        if (menu != null)
        {
            // The rebuild is deferred to Update through needRefresh, and only when the menu
            // exists.
            needRefresh = true;
        }
    }


    ////////////////////////////////////////////////////////////////////////////在线奖励////////////////////////////////////////////////////////////////////////////////////////
    [COTK.Observer(COTK.NotifyType.GetOnlineReward)]
    public void getOnlineReward(model.GameEvent evt)
    {
        // args[0] is the claimed RewardSource; its values and items fill the reward box.
        RewardSource rs = (RewardSource)evt.getArgs()[0];
        List<object> alist = new List<object>();
        alist.Add(rs.RewardValueList);
        alist.Add(rs.RewardItemRewardList);
        alist.Add(null);
        alist.Add(0);
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", alist, true, false);
    }
    [COTK.Observer(COTK.NotifyType.RefreshOnlineRewardTime)]
    public void refreshOnlineReward(model.GameEvent evt)
    {
        // args[0] is seconds until the next online reward: 300 with server time 12:00:00 stores
        // 12:05:00 for the countdown, then the tab rebuilds and CheckOnlineReward is broadcast.
        int leftTime = (int)evt.getArgs()[0];
        DateTime nextReward = LocalCache.Server.ServerTime.AddSeconds(leftTime);
        UIDataManager.getInstance().setNextOnlineReward(nextReward);
        needRefresh = true;
        WaitingManager.getInstance().StopConnecting();
        COTK.ClientNotifier.Instance().NotifyAll(COTK.NotifyType.CheckOnlineReward, null);
    }


    [COTK.Observer(COTK.NotifyType.RewardRemoveDone)]
    public void refreshReward(model.GameEvent evt)
    {
        // Rebuilds the tab and stops the indicator on every removal; the popup appears only for a
        // special-activity claim from onRewardClick, whose items are converted to ItemReward
        // entries with ID and count.
        needRefresh = true;
        WaitingManager.getInstance().StopConnecting();
        if (rewardCurrent != null)
        {
            List<object> argList = new List<object>();
            argList.Add(rewardCurrent.RewardValueList);
            
            List<ItemReward> itemList = new List<ItemReward>();
            if (rewardCurrent.RewardItemList.Count > 0)
            {
                foreach (Item item in rewardCurrent.RewardItemList)
                {
                    ItemReward newIR = new ItemReward();
                    newIR.ItemID = item.ItemID;
                    newIR.Number = item.Number;
                    itemList.Add(newIR);
                }
            }
            argList.Add(itemList);
            argList.Add(null);
            argList.Add(0);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", argList, true, false);
            rewardCurrent = null;
        }

        

        // CheckOnlineReward is broadcast after every removal, as in refreshOnlineReward.
        COTK.ClientNotifier.Instance().NotifyAll(COTK.NotifyType.CheckOnlineReward, null);
    }
}
