/*
 * Drives the shop popup: it loads the panel and two icon templates, waits in Update until all
 * three have arrived, then asks the server for the selected tab's shop and rebuilds that tab's
 * item grid when queryResult or buyResult runs. A tab's shop ID is its index plus one; shop IDs 2
 * and 3 get time windows and VIP rules, while IDs 1, 4 and 5 show a refresh countdown. Grid rows
 * are pooled: clearData parks them under per-shop cache roots and initList takes them back before
 * instantiating new ones. Purchases and paid refreshes go through popups, a resource check and a
 * DataSender request, with WaitingManager started before each request and stopped in queryResult
 * and buyResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;

/// <summary>
/// Owns the PopShopMenu view from open to destory; the methods tagged with COTK.Observer are the
/// ones tied to the ClientNotifier binding made in open and released in destory.
/// </summary>
public class PopShopMenuManager : PopManager
{
    /// <summary>
    /// open passes these three names to openUI together with a callback array written in the same
    /// order.
    /// </summary>
    protected const string PANEL_PREFAB = "PopShopMenu";
    protected const string HEROITEM_PREFAB = "heroHeadPrefab";
    protected const string EQUIPMERGEITEM_PREFAB = "equipItemPrefab";

    /// <summary>
    /// Tab indexes; each shop lookup adds one, so TABLIST_FREE reads shop 2 and TABLIST_BLACK reads
    /// shop 3, the two IDs the code gives opening windows and VIP rules.
    /// </summary>
    public const int TABLIST_NORMAL = 0;
    public const int TABLIST_FREE   = 1;
    public const int TABLIST_BLACK  = 2;
    public const int TABLIST_ARENA  = 3;
    public const int TABLIST_TOWER  = 4;

    /// <summary>
    /// Positions in a row prefab's UIRefrence.objs array; indexes 6 to 8 are only touched for chest
    /// items, after checking that objs reaches ITEM_ICONCHINA.
    /// </summary>
    protected const int ITEM_LABELNAME = 0;
    protected const int ITEM_LABELDESC = 1;
    protected const int ITEM_IMGRES    = 2;
    protected const int ITEM_LABELRES  = 3;
    protected const int ITEM_ICONPOS   = 4;
    protected const int ITEM_IMGSOLDOUT= 5;
    protected const int ITEM_LABELNUM   = 6;
    protected const int ITEM_ICONCHINA  = 7;
    protected const int ITEM_BTNKICK    = 8;
    /// <summary>
    /// Selected tab, 0 to 4; open can set it from its argument and showTablist from a tab click,
    /// and every shop lookup uses it plus one.
    /// </summary>
    protected int currentTabIndex;

    protected HeroHeadPrefab heroList;
    /// <summary>
    /// Template arrays from the loaded icon prefabs; transToGameobject clones element 0 of
    /// heroItems for hero sales and element 0 of equipMergeItems for other non-chest sales.
    /// </summary>
    protected GameObject[] heroItems;

    protected GameObject[] equipMergeItems;
    protected EquipItemPrefab equipMergeList;
    protected GameObject[] shopIcons;
    protected ShopIconPrefab shopIconList;
    protected GameObject windowPanel = null;
    protected PopShopMenu panelmenu = null;

    /// <summary>
    /// The three Loaded flags are set by the instantiation callbacks; Update does nothing until all
    /// three are true, so no shop work runs while a template is missing.
    /// </summary>
    private bool MenuLoaded = false;
    private bool ItemLoaded = false;
    private bool HeadLoaded = false;
    /// <summary>
    /// Guards the normal shop's automatic refresh: Update clears it when it sends a query after
    /// NextRefreshTime has passed, and queryResult sets it again, so a slow reply does not cause
    /// repeated queries.
    /// </summary>
    private bool NormalNeedRfresh = true;
    private bool ShopLoaded = false;
    /// <summary>
    /// Set when the panel appears or the tab changes; Update turns it into one initData call and
    /// clears it.
    /// </summary>
    private bool needRefresh = false;
    PopShopBuyManager shopBuyMgr = null;
    /// <summary>
    /// VIP page shown by the left and right buttons, kept between 0 and GlobalVar.MaxVIPLevel.
    /// </summary>
    int vipIndex = 0;
    /// <summary>
    /// Time.time of the last timer tick; starting at 0 means the first tick runs once Time.time
    /// exceeds one second.
    /// </summary>
    float lastTime = 0.0f;
    List<string> vipDesc = new List<string>();

    /// <summary>
    /// Last observed open state of the black and free shops. Update reacts only to an
    /// open-to-closed change; the black flag starts true so the first closed tick calls initList
    /// once, while the free flag starts false so a free shop already closed causes no extra
    /// initData.
    /// </summary>
    bool isBlackShopOpened = true;
    bool isFreeShopOpened = false;

    /// <summary>
    /// Arguments of the last purchase attempt, kept so onBuyAgain can send the same purchase again
    /// from the reward popup.
    /// </summary>
    List<object> shopArgs = null;

    /// <summary>
    /// arg, when given, is a List whose first element is the tab index as a string, e.g. "2" opens
    /// the black tab; a non-numeric string makes int.Parse throw. With null, the previous
    /// currentTabIndex is kept, which reopen relies on.
    /// </summary>
    public override void open(object arg)
    {
        COTK.ClientNotifier.Instance().Bind(this);

        if (arg != null)
        {
            List<object> data = (List<object>)arg;
            if (data[0] != null)
            {
                string tabName = (string)data[0];
                currentTabIndex = int.Parse(tabName);
            }
        }

        // The three resources load asynchronously; each callback sets one of the Loaded flags that
        // Update waits for.
        string[] sources = { PANEL_PREFAB, HEROITEM_PREFAB, EQUIPMERGEITEM_PREFAB };
        ui.OnInstantiateOver[] complete = { new ui.OnInstantiateOver(this.onPanelInstantiated),
                               new ui.OnInstantiateOver(this.onHeroItemInstantiated),
                               new ui.OnInstantiateOver(this.onEquipItemInstantiated)};
        ui.UIManager.getInstance().openUI(sources, new ui.OnOpenComplete(this.onOpenCompleted), complete, anchor, true);
    }

    /// <summary>
    /// Tears down in order: clears the free-shop flag in UIDataManager, stops notifications, closes
    /// the buy popup and the three icon holders, returns grid rows to the caches before closing the
    /// panel, then destroys this object.
    /// </summary>
    public override void destory(object arg)
    {
        UIDataManager.getInstance().setFreeShopComing(false);
        COTK.ClientNotifier.Instance().Unbind(this);
        if (shopBuyMgr != null)
        {
            shopBuyMgr.close(null);
        }

        // heroList and the other two holders are Unity objects, so these tests are false both when
        // the field was never set and after the object was destroyed.
        if (heroList)
        {
            heroList.close();
         }

        if (equipMergeList)
        {
            equipMergeList.close();
        }

        if (shopIconList)
        {
            shopIconList.close();
        }

        if (panelmenu != null)
        {
            clearData();
            panelmenu.close();
        }

        UnityEngine.GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the panel step of destory: rows go back to the caches and the panel closes, but the
    /// notifier binding and this object remain, so reopen can call open again.
    /// </summary>
    public override void hide(object arg)
    {
        if (panelmenu != null)
        {
            clearData();
            panelmenu.close();
        }
    }

    public override void reopen(object arg)
    {
        this.open(null);
    }

    /// <summary>
    /// Per-frame driver. Once all three resources have loaded, it runs a pending initData, then
    /// about once a second re-evaluates the current shop's timers, labels and open state.
    /// </summary>
    void Update()
    {
        if (MenuLoaded && ItemLoaded && HeadLoaded)
        {
            if (needRefresh)
            {
                initData();
                needRefresh = false;
            }

            // Throttle example: with lastTime 10.2, the next tick runs only after Time.time passes
            // 11.2.
            if ((Time.time - lastTime) > 1)
            {
                lastTime = Time.time;

                // shopItem is the player's server copy of this shop and may be null before a query
                // has answered; shop is the static definition, checked for null below.
                Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == currentTabIndex + 1);
                ShopSource shop = SourceCache<ShopSource>.GetSource(currentTabIndex + 1);
                DateTime startTime = getStartTime(currentTabIndex);
                DateTime endTime = getEndTime(currentTabIndex);
                if (shop != null)
                {
                    // Free shop: it counts as closed without a record or once server time passes
                    // the expiry; getServerExpireTime returns DateTime.MaxValue for players who
                    // meet the VIP level, so for them it stays open.
                    if (shop.ShopID == 2)
                    {
                        if (shopItem == null || (shopItem != null && LocalCache.Server.ServerTime.CompareTo(getServerExpireTime(shopItem, shop)) > 0))
                        {
                            // Only the open-to-closed change requests a new initData, so the
                            // closed state is redrawn once rather than every second.
                            if (isFreeShopOpened == true)
                            {
                                needRefresh = true;
                                isFreeShopOpened = false;
                            }
                        }
                        else
                        {
                            isFreeShopOpened = true;
                            TimeSpan tLeftTime = new TimeSpan();
                            tLeftTime = getServerExpireTime(shopItem, shop) - LocalCache.Server.ServerTime;
                            // Players at or above the shop's VIPLevel see the daily renew hour
                            // (DailyRenewHour 5 reads "5:00") instead of a countdown; others see
                            // the time left until expiry.
                            if (LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
                            {
                                panelmenu.setFreeTime(model.TxtConstants.TXT_FREESHOP);
                                utils.NGUItools.ShowGameObject(panelmenu.HintFreeRfresh, true);
                                panelmenu.setFreeRefreshHint(GlobalVar.DailyRenewHour + ":00");
                                utils.NGUItools.ShowGameObject(panelmenu.HintFreeLastTime, false);
                            }
                            else
                            {
                                utils.NGUItools.ShowGameObject(panelmenu.HintFreeRfresh, false);
                                utils.NGUItools.ShowGameObject(panelmenu.HintFreeLastTime, true);
                                panelmenu.setFreeTime(TimeSpanHelpers.FormatHHDDSS(tLeftTime));
                            }
                        }
                    }
                    else if (shop.ShopID == 3)
                    {
                        // Black shop: closed before today's start, after today's end, without a
                        // record, or after expiry; any one condition is enough.
                        if ((LocalCache.Server.ServerTime.CompareTo(startTime) < 0) || (LocalCache.Server.ServerTime.CompareTo(endTime) > 0) || (shopItem == null) || (shopItem != null && LocalCache.Server.ServerTime.CompareTo(getServerExpireTime(shopItem, shop)) > 0))
                        {
                            // On the open-to-closed change, initList runs, which shows the black
                            // hint root and hides its menu.
                            if (isBlackShopOpened == true)
                            {
                                initList();
                                isBlackShopOpened = false;
                            }
                            // Countdown to today's opening; once today's window has ended, the
                            // next opening is a day later, e.g. start 10:00, end 12:00, now 13:00
                            // gives 21 hours.
                            TimeSpan tStartLeftTime = startTime - LocalCache.Server.ServerTime;
                            if (LocalCache.Server.ServerTime.CompareTo(endTime) > 0)
                            {
                                startTime = startTime.AddDays(1);
                                tStartLeftTime = startTime - LocalCache.Server.ServerTime;
                            }
                            panelmenu.setBlackOpenTime(TimeSpanHelpers.FormatHHDDSS(tStartLeftTime));
                        }
                        else
                        {
                            // Marking the shop open lets the next closing be noticed as a change.
                            isBlackShopOpened = true;
                            TimeSpan tEndLeftTime = new TimeSpan();

                            if (LocalCache.Server.ServerTime.CompareTo(endTime) <= 0)
                            {
                                tEndLeftTime = endTime - LocalCache.Server.ServerTime;
                            }
                            else
                            {
                                tEndLeftTime = getServerExpireTime(shopItem, shop) - LocalCache.Server.ServerTime;
                            }

                            // Players meeting the VIP level get the renew-hour hint; others get
                            // the countdown in tEndLeftTime.
                            if (LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
                            {
                                utils.NGUItools.ShowGameObject(panelmenu.HintBlackRfresh, true);
                                panelmenu.setBlackRefreshHint(GlobalVar.DailyRenewHour + ":00");
                                utils.NGUItools.ShowGameObject(panelmenu.HintBlackLastTime, false);
                                panelmenu.setBlackTime(model.TxtConstants.TXT_FREESHOP);
                            }
                            else
                            {
                                utils.NGUItools.ShowGameObject(panelmenu.HintBlackRfresh, false);
                                utils.NGUItools.ShowGameObject(panelmenu.HintBlackLastTime, true);
                                panelmenu.setBlackTime(TimeSpanHelpers.FormatHHDDSS(tEndLeftTime));
                            }
                        }
                    }
                    else if (shop.ShopID == 1 && NormalNeedRfresh)
                    {
                        // Normal shop, only while NormalNeedRfresh is set: once server time passes
                        // NextRefreshTime, any open buy popup is closed and the shop is queried
                        // again.
                        if (shopItem != null)
                        {
                            if (LocalCache.Server.ServerTime.CompareTo(shopItem.NextRefreshTime) > 0)
                            {
                                if (shopBuyMgr != null)
                                {
                                    shopBuyMgr.close(null);
                                    shopBuyMgr = null;
                                }
                                WaitingManager.getInstance().StartConnecting();
                                // Stays false until queryResult runs, so later ticks skip this
                                // branch while the reply is pending.
                                COTK.Controllers.DataSender.QueryShop(currentTabIndex + 1, true);
                                NormalNeedRfresh = false;
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Effective expiry of a free or black shop record. For shop 2 or 3, a player at or above the
    /// shop's VIPLevel gets MaxValue, so the CompareTo &gt; 0 checks stay false. Otherwise a
    /// black-shop ExpireTime of MinValue and a free-shop ExpireTime of MaxValue also map to
    /// MaxValue, and any other value is returned unchanged. shopItem is only read after the VIP
    /// checks.
    /// </summary>
    private DateTime getServerExpireTime(Shop shopItem, ShopSource shop)
    {
        if (shop.ShopID == 2 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            return DateTime.MaxValue;
        }
        else if (shop.ShopID == 3 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            return DateTime.MaxValue;
        }

        if (shop.ShopID == 3 && shopItem.ExpireTime == DateTime.MinValue)
        {
            return DateTime.MaxValue;
        }
        else if (shop.ShopID == 2 && shopItem.ExpireTime == DateTime.MaxValue)
        {
            return DateTime.MaxValue;
        }
        else
        {
            return shopItem.ExpireTime;
        }
    }

    private void onOpenCompleted(GameObject go)
    {
    }

    //----------Instantiated-------------------
    private void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;

        if (windowPanel != null)
        {
            panelmenu = windowPanel.GetComponent<PopShopMenu>();
            panelmenu.registerTabButton(new OnEvent(this.onTabClick));
            panelmenu.registerCloseButton(new OnEvent(this.onCloseClick));
            panelmenu.registerItemButton(new OnEvent(this.onItemClick));
            panelmenu.registerRefreshButton(new OnEvent(this.onRereshClick));
            panelmenu.registerLeftButton(new OnEvent(this.onLeftClick));
            panelmenu.registerRightButton(new OnEvent(this.onRightClick));
            panelmenu.registerChargeButton(new OnEvent(this.onChargeClick));
            panelmenu.setFreeTime(string.Empty);
            panelmenu.setBlackTime(string.Empty);
            panelmenu.setNormalTime(string.Empty);
            panelmenu.setArenaTime(string.Empty);
            panelmenu.setFreeVipChargeHint(LanguageCache.Get("TXT_SHOPNOTOPEN1"));
            panelmenu.setBlackVipChargeHint(LanguageCache.Get("TXT_SHOPNOTOPEN2"));

            utils.NGUItools.ShowGameObject(panelmenu.rootBlackHint, false);
            utils.NGUItools.ShowGameObject(panelmenu.rootBlackMenu, false);
            utils.NGUItools.ShowGameObject(panelmenu.rootFreeHint, false);
            utils.NGUItools.ShowGameObject(panelmenu.rootFreeMenu, false);

            utils.NGUItools.ShowGameObject(panelmenu.HintFreeRfresh, false);
            utils.NGUItools.ShowGameObject(panelmenu.HintFreeLastTime, false);
            utils.NGUItools.ShowGameObject(panelmenu.HintBlackRfresh, false);
            utils.NGUItools.ShowGameObject(panelmenu.HintBlackLastTime, false);

            panelmenu.showShop(currentTabIndex);
            MenuLoaded = true;
            needRefresh = true;
        }
    }

    /// <summary>
    /// Keeps the component and its template array; a null object leaves HeadLoaded false, and the
    /// same holds for ItemLoaded in the equipment callback below.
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

    private void onEquipItemInstantiated(GameObject equipItem)
    {
        if (equipItem != null)
        {
            equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
            equipMergeItems = equipMergeList.atlasPrefab;
            ItemLoaded = true;
        }
    }

    /// <summary>
    /// Resets the view for the current tab: returns rows to the caches, shows the tab and writes
    /// the four balances. It then either draws the closed black-shop state directly, with no query,
    /// or starts the waiting indicator and queries the server; queryResult, bound to ShopUpdate,
    /// builds the list.
    /// </summary>
    private void initData()
    {
        if (panelmenu != null)
        {
            clearData();
            panelmenu.showTab(currentTabIndex);
            int money = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.Money);
            int arenaPoint = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.PvPToken);
            int towerPoint = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.TowerToken);

            panelmenu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
            panelmenu.setMoneyNum(string.Empty + money);
            panelmenu.setArenaPointNum(string.Empty + arenaPoint);
            panelmenu.setTowerPointNum(string.Empty + towerPoint);

            ShopSource shop = SourceCache<ShopSource>.GetSource(currentTabIndex + 1);
            if (shop.ShopID == 3)
            {
                DateTime startTime = getStartTime(currentTabIndex);
                DateTime endTime = getEndTime(currentTabIndex);
                // Outside today's window the black shop has nothing to list, so initList only
                // shows the hint.
                if (LocalCache.Server.ServerTime.CompareTo(startTime) < 0 || LocalCache.Server.ServerTime.CompareTo(endTime) > 0)
                {
                    initList();
                    return;
                }
            }

            WaitingManager.getInstance().StartConnecting();
            // Tabs 0, 3 and 4 query with false, tabs 1 and 2 with true; Update's normal-shop
            // refresh also passes true.
            if (currentTabIndex == 0 || currentTabIndex == 3 || currentTabIndex == 4)
            {
                COTK.Controllers.DataSender.QueryShop(currentTabIndex + 1, false);
            }
            else
            {
                COTK.Controllers.DataSender.QueryShop(currentTabIndex + 1, true);
            }
        }
    }

    /// <summary>
    /// Currency observers can fire before the panel exists, hence the null checks.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.GamerChangeRMB)]
    public void onGamerChangeRMB(model.GameEvent evt)
    {
        if (panelmenu == null)
        {
            return;
        }
        panelmenu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
    }

    [COTK.Observer(COTK.NotifyType.GamerChangeMoney)]
    public void onGamerChangeMoney(model.GameEvent evt)
    {
        if (panelmenu == null)
        {
            return;
        }
        int money = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.Money);
        panelmenu.setMoneyNum(string.Empty + money);
    }

    /// <summary>
    /// One GamerChangeGameValue event refreshes both the arena and tower token labels.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.GamerChangeGameValue)]
    public void onGamerChangeArenaPoint(model.GameEvent evt)
    {
        if (panelmenu == null)
        {
            return;
        }
        int arenaPoint = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.PvPToken);
        panelmenu.setArenaPointNum(string.Empty + arenaPoint);
        int towerPoint = GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.TowerToken);
        panelmenu.setTowerPointNum(string.Empty + towerPoint);
    }

    /// <summary>
    /// Midnight of the current server day plus the shop's StartTime in minutes, e.g. StartTime 600
    /// gives 10:00 today. For shops 2 and 3, players at or above the shop's VIPLevel get 0, so the
    /// start is midnight.
    /// </summary>
    private DateTime getStartTime(int currentTabIndex)
    {
        ShopSource shop = SourceCache<ShopSource>.GetSource(currentTabIndex + 1);
        DateTime serverTime = LocalCache.Server.ServerTime.Date;
        TimeSpan ts = LocalCache.Server.ServerTime - serverTime;
        serverTime.AddDays(ts.Days);
        int startTime = 0;
        startTime = shop.StartTime;
        if (shop.ShopID == 2 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            startTime = 0;
        }
        else if(shop.ShopID == 3 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            startTime = 0;
        }

        return serverTime.AddMinutes(startTime);
    }

    /// <summary>
    /// Midnight of the current server day plus EndTime in minutes, e.g. EndTime 720 gives noon. For
    /// shops 2 and 3, players meeting the VIP level get 6*24*60*60000 = 518,400,000 minutes,
    /// 360,000 days past midnight, so the ServerTime after endTime checks stay false.
    /// </summary>
    private DateTime getEndTime(int currentTabIndex)
    {
        ShopSource shop = SourceCache<ShopSource>.GetSource(currentTabIndex + 1);
        DateTime startTime = LocalCache.Server.ServerTime.Date;
        TimeSpan ts = LocalCache.Server.ServerTime - startTime;
        startTime.AddDays(ts.Days);
        int endTime = 1;
        endTime = shop.EndTime;
        if (shop.ShopID == 2 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            endTime = 6 * 24 * 60 * 60000;
        }
        else if (shop.ShopID == 3 && LocalCache.Gamer.VIPLevel >= shop.VIPLevel)
        {
            endTime = 6 * 24 * 60 * 60000;
        }

        return startTime.AddMinutes(endTime);
    }

    /// <summary>
    /// Shows VIP page vipIndex: the name is "VIP" plus the number, and the text comes from the key
    /// "VIP_" plus the number, with literal backslash-n pairs turned into line breaks.
    /// </summary>
    private void refreshVip()
    {
        string str = "VIP" + vipIndex;
        string strdesc = LanguageCache.Get("VIP_" + vipIndex);
        strdesc = strdesc.Replace("\\n", "\n");
        panelmenu.setVipDesc(strdesc);
        panelmenu.setVipName(str);
    }

    /// <summary>
    /// Reply to a shop query: hides the waiting indicator, re-arms the normal-shop automatic
    /// refresh and rebuilds the current tab.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.ShopUpdate)]
    public void queryResult(model.GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        NormalNeedRfresh = true;
        initList();
    }

    /// <summary>
    /// Rebuilds the current tab's grid from shopItem.SaleList. A closed free or black shop shows
    /// its hint and returns with the grid left empty. Rows come from the shop's cache root, taking
    /// child 0 each time because transToGameobject moves it into the grid; a new copy of the row
    /// template is made only when the cache is empty.
    /// </summary>
    private void initList()
    {
        if (panelmenu != null)
        {
            UIGrid grid = panelmenu.shopGrid[currentTabIndex];
            clearData();
            Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == currentTabIndex + 1);
            ShopSource shop = SourceCache<ShopSource>.GetSource(currentTabIndex + 1);
            DateTime startTime = getStartTime(currentTabIndex);
            DateTime endTime = getEndTime(currentTabIndex);

            if (shop.ShopID == 2) // Free shop
            {
                if (shopItem == null || (shopItem != null && LocalCache.Server.ServerTime.CompareTo(getServerExpireTime(shopItem, shop)) > 0))
                {
                    utils.NGUItools.ShowGameObject(panelmenu.rootFreeHint, true);
                    utils.NGUItools.ShowGameObject(panelmenu.rootFreeMenu, false);
                    return;
                }
                else
                {
                    utils.NGUItools.ShowGameObject(panelmenu.rootFreeHint, false);
                    utils.NGUItools.ShowGameObject(panelmenu.rootFreeMenu, true);
                }
            }
            else if (shop.ShopID == 3) // Black shop
            {
                if ((LocalCache.Server.ServerTime.CompareTo(startTime) < 0) || (LocalCache.Server.ServerTime.CompareTo(endTime) > 0) || (shopItem == null) || (shopItem != null && LocalCache.Server.ServerTime.CompareTo(getServerExpireTime(shopItem, shop)) > 0))
                {
                    utils.NGUItools.ShowGameObject(panelmenu.rootBlackHint, true);
                    utils.NGUItools.ShowGameObject(panelmenu.rootBlackMenu, false);
                    return;
                }
                else
                {
                    utils.NGUItools.ShowGameObject(panelmenu.rootBlackHint, false);
                    utils.NGUItools.ShowGameObject(panelmenu.rootBlackMenu, true);
                }
            }

            // From here shopItem must exist; only the free and black branches above check for a
            // missing record.
            List<ShopSale> boughtSaleList = shopItem.SaleList;
            UIScrollView panelScrollView = panelmenu.shopPanel[currentTabIndex].transform.GetComponent<UIScrollView>();
            foreach (ShopSale sale in boughtSaleList)
            {
                Transform item = null;
                // Cache roots and row templates are indexed by ShopID - 1, while grids and scroll
                // panels are indexed by tab.
                if (panelmenu.rootCache[shop.ShopID - 1].transform.childCount > 0)
                {
                    item = panelmenu.rootCache[shop.ShopID - 1].transform.GetChild(0);
                }
                else
                {
                    item = (GameObject.Instantiate(panelmenu.shopItem[shop.ShopID - 1]) as GameObject).transform;
                }
                item.gameObject.SetActive(true);
                UIDragScrollView scrollView = item.GetComponent<UIDragScrollView>();
                // Dragging a row scrolls this tab's scroll view.
                scrollView.scrollView = panelScrollView;
                transToGameobject(sale, item, grid, shop);
                NGUITools.MarkParentAsChanged(item.gameObject);
            }

            // Asks the grid to lay the rows out again after its children changed.
            grid.repositionNow = true;
            // Shops 1, 4 and 5 each show their next refresh time on their own label.
            if (shop.ShopID == 1)
            {
                panelmenu.setNormalTime(TimeSpanHelpers.FormatHHDDSS(shopItem.NextRefreshTime));
            }
            else if (shop.ShopID == 4)
            {
                panelmenu.setArenaTime(TimeSpanHelpers.FormatHHDDSS(shopItem.NextRefreshTime));
            }
            else if (shop.ShopID == 5)
            {
                panelmenu.setTowerTime(TimeSpanHelpers.FormatHHDDSS(shopItem.NextRefreshTime));
            }
        }
    }

    /// <summary>
    /// Fills one pooled row for a ShopSale: tags it with the sale index for the click handler,
    /// replaces the icon, sets name, price and sold-out look, and moves the row under the grid. An
    /// obj that is not a ShopSale is ignored.
    /// </summary>
    protected void transToGameobject(object obj, Transform cacheObj, UIGrid grid, ShopSource shop)
    {
        if (obj is ShopSale)
        {
            Transform item = cacheObj;
            ShopSale sItem = (ShopSale)obj;

            UIButtonMessageWithArg listener = item.GetComponent<UIButtonMessageWithArg>();
            listener.args = sItem.Index + string.Empty;

            UIRefrence refs = item.GetComponent<UIRefrence>();

            // Have child
            if (refs.objs[ITEM_ICONPOS].transform.childCount > 0)
            {
                // Removes the previous icon of a reused row; Unity's Destroy takes effect at the
                // end of the frame, so childCount stays steady during this loop.
                for (int i = 0; i < refs.objs[ITEM_ICONPOS].transform.childCount; i++)
                {
                    Transform child = refs.objs[ITEM_ICONPOS].transform.GetChild(i);
                    GameObject.Destroy(child.gameObject);
                }

            }
            GameObject updatedItem = null;
            ItemSource itemSource = ItemHelper.getItemSource(sItem.ItemID);
            // Hero sales get a hero head; black-shop rows show stack over the VIP stack limit,
            // e.g. "2/5", and other shops show "x" and the amount at 1.5 scale.
            if (itemSource.IsHero)
            {
                updatedItem = GameObject.Instantiate(heroItems[0]) as GameObject;
                HeroHeadComponent heroComponent = updatedItem.GetComponent<HeroHeadComponent>();
                model.hero.HeroContainer container = utils.HeroUtils.convertToHeroContainer(itemSource.HeroID, 0, 0, null, itemSource.ItemID);
                heroComponent.setHero(container);
                heroComponent.setLabel(string.Empty, Color.white);
                heroComponent.collider.enabled = false;
                refs.objs[ITEM_LABELNAME].GetComponent<UILabel>().text = container.Hero.Data.Name;
                refs.objs[ITEM_LABELDESC].GetComponent<UILabel>().text = string.Empty;
                if (shop.ShopID == 3)
                {
                    heroComponent.levelInfo.GetComponent<UILabel>().text = sItem.Stack + "/" + Calculation.Instance().GetBlackMarketStackNumber(LocalCache.Gamer.VIPLevel);
                }
                else
                {
                    heroComponent.levelInfo.GetComponent<UILabel>().text = "x" + sItem.Number;
                    heroComponent.levelInfo.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }
            else
            {
                Item itemInstance = ItemHelper.createItem(itemSource.ItemID, 1);
                // Chests whose row reaches ITEM_ICONCHINA use sprite "china" plus min(Rarity - 2,
                // 3), e.g. rarity 3 gives china1 and rarity 6 gives china3; no icon is created,
                // and the kick button also gets the sale index.
                if (itemSource.IsChest && refs.objs.Length > ITEM_ICONCHINA)
                {
                    int chinaIndex = Mathf.Min(((int)itemSource.Rarity) - 2, 3);
                    refs.objs[ITEM_ICONCHINA].GetComponent<UISprite>().spriteName = "china" + chinaIndex;
                    refs.objs[ITEM_LABELNUM].GetComponent<UILabel>().text = sItem.Stack + string.Empty;
                    refs.objs[ITEM_BTNKICK].GetComponent<UIButtonMessageWithArg>().args = sItem.Index + string.Empty;
                }
                else
                {
                    // Other items get an equipment icon, labelled by the same stack or amount
                    // rules as heroes.
                    updatedItem = GameObject.Instantiate(equipMergeItems[0]) as GameObject;
                    EquipItemComponent equipComponent = updatedItem.GetComponent<EquipItemComponent>();
                    equipComponent.setEquipItem(itemInstance, 5);
                    if (shop.ShopID == 3)
                    {
                        equipComponent.setLabel(sItem.Stack + "/" + Calculation.Instance().GetBlackMarketStackNumber(LocalCache.Gamer.VIPLevel), Color.white);
                    }
                    else
                    {
                        equipComponent.setLabel("x" + sItem.Number, Color.white);
                        equipComponent.quantityInfo.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    equipComponent.setNameLabel(string.Empty, Color.white);
                    equipComponent.collider.enabled = false;
                }

                refs.objs[ITEM_LABELNAME].GetComponent<UILabel>().text = itemInstance.Data.Name;
                refs.objs[ITEM_LABELDESC].GetComponent<UILabel>().text = string.Empty;

            }
            // The price sprite comes from MenuData.ResName indexed by the cost type's numeric
            // value.
            refs.objs[ITEM_IMGRES].GetComponent<UISprite>().spriteName = MenuData.ResName[(int)sItem.CostType];
            refs.objs[ITEM_LABELRES].GetComponent<UILabel>().text = sItem.CostValue + string.Empty;

            // Bought rows lose their collider so they can't be clicked, turn grey and show the
            // sold-out mark; the else branch restores colour and clicks for reused rows.
            if (sItem.HasBought)
            {
                item.collider.enabled = false;
                refs.objs[ITEM_IMGSOLDOUT].SetActive(true);
                utils.NGUItools.SpriteChangeToGrey(item.gameObject, true);
                utils.NGUItools.SpriteChangeToColor(refs.objs[ITEM_IMGSOLDOUT], Color.white, true);
            }
            else
            {
                refs.objs[ITEM_IMGSOLDOUT].SetActive(false);
                item.collider.enabled = true;
                utils.NGUItools.SpriteChangeToColor(item.gameObject, Color.white, true);
            }

            // Reparenting removes the row from its cache root, which is what lets initList's
            // GetChild(0) find the next cached row.
            item.parent = grid.transform;
            item.localScale = new Vector3(1, 1, 1);
            if (updatedItem != null)
            {
                updatedItem.transform.parent = refs.objs[ITEM_ICONPOS].transform;
                updatedItem.transform.localPosition = Vector3.zero;
                updatedItem.transform.localScale = new Vector3(1, 1, 1);
                NGUITools.MarkParentAsChanged(updatedItem);
            }
        }
    }

    /// <summary>
    /// Returns every row of every tab's grid to the cache root with the same index, deactivated,
    /// after destroying its icon. The while loop ends because each reparent removes a child from
    /// the grid. panelmenu is read without a check; every caller tests it first.
    /// </summary>
    private void clearData()
    {
        for (int index = 0; index < panelmenu.shopGrid.Length; index++)
        {
            UIGrid grid = panelmenu.shopGrid[index];

            if (grid.transform.childCount > 0)
            {
                while (grid.transform.childCount > 0)
                {

                    Transform child = grid.transform.GetChild(0);
                    UIRefrence refs = child.GetComponent<UIRefrence>();

                    // Have child
                    if (refs.objs[ITEM_ICONPOS].transform.childCount > 0)
                    {
                        for (int i = 0; i < refs.objs[ITEM_ICONPOS].transform.childCount; i++)
                        {

                            Transform itemIns = refs.objs[ITEM_ICONPOS].transform.GetChild(i);
                            GameObject.Destroy(itemIns.gameObject);
                        }

                    }
                    child.parent = panelmenu.rootCache[index].transform;
                    child.gameObject.SetActive(false);
                    NGUITools.MarkParentAsChanged(child.gameObject);
                }

            }
        }
    }

    private void onChargeClick(object arg)
    {
        UIDataManager.getInstance().getMainMenu().OnBuyGemClick(null);
    }

    /// <summary>
    /// arg is the sale index string set in transToGameobject. Chests are bought at once; other
    /// sales open the buy popup with the sale, the shop and onConfirmClick as its confirm callback,
    /// and its manager is kept so it can be closed later.
    /// </summary>
    private void onItemClick(object arg)
    {
        if (arg == null)
        {
            return;
        }
        int index = int.Parse((string)arg);
        Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == currentTabIndex + 1);
        ShopSale shopSale = shopItem.SaleList.Find(s => s.Index == index);
        ItemSource itemSource = ItemHelper.getItemSource(shopSale.ItemID);

        if (itemSource.IsChest)
        {
            List<object> args = new List<object>();
            args.Add(shopSale);
            args.Add(shopItem);
            onConfirmClick(args);
        }
        else
        {
            List<object> args = new List<object>();
            args.Add(shopSale);
            args.Add(shopItem);
            args.Add(new OnEvent(onConfirmClick));
            shopBuyMgr = (PopShopBuyManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopBuyMenuControl", args, false, false);
        }
    }

    /// <summary>
    /// Refuses once DailyRefreshTimes reaches GlobalVar.MaxShopDailyRefreshTimes; otherwise opens
    /// the resource popup with onRereshSender as callback, the price as a string, the caption and
    /// the cost type as an int.
    /// </summary>
    private void onRereshClick(object arg)
    {
        Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == currentTabIndex + 1);
        if (shopItem.DailyRefreshTimes >= GlobalVar.MaxShopDailyRefreshTimes)
        {
            MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, LanguageCache.Get("Exception_ShopRefreshTimeIsMax"), model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, null, null, null, 1, null, null);
        }
        else
        {
            List<object> args = new List<object>();
            args.Add(new OnEvent(onRereshSender));
            args.Add(Calculation.Instance().GetShopRefreshPrice(shopItem) + string.Empty);
            args.Add(model.TxtConstants.TXT_BUYREFRESHSHOP);
            args.Add((int)shopItem.Data.RefreshCostType);
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl", args, false, false); 
        }
    }
    
    /// <summary>
    /// Checks the balance again at confirm time, then asks the server to refresh the current shop.
    /// </summary>
    private void onRereshSender(object arg)
    {
        Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == currentTabIndex + 1);
        if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(Calculation.Instance().GetShopRefreshPrice(shopItem), shopItem.Data.RefreshCostType, true))
        {
            WaitingManager.getInstance().StartConnecting();

            COTK.Controllers.DataSender.RefreshShop(currentTabIndex + 1);
        }
    }

    private void onCloseClick(object arg)
    {
        this.close(null);
    }

    /// <summary>
    /// arg is the tab index as a string; a non-numeric value makes int.Parse throw.
    /// </summary>
    private void onTabClick(object arg)
    {
        if (arg != null)
        {
            string name = (string)arg;
            int tabIndex = int.Parse(name);
            showTablist(tabIndex);
        }
    }

    /// <summary>
    /// Clicking the tab already selected does nothing; otherwise the new tab is stored and Update
    /// reloads it through needRefresh.
    /// </summary>
    protected void showTablist(int index)
    {
        if (panelmenu != null)
        {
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
        if (panelmenu != null)
        {
            needRefresh = true;
        }
    }

    /// <summary>
    /// arg is a List holding the ShopSale and its Shop. Stores it for onBuyAgain, checks the
    /// balance, records the spend with the balance left afterwards (500 held, cost 120, records
    /// 380) and sends the purchase.
    /// </summary>
    private void onConfirmClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        shopArgs = (List<object>)arg;

        ShopSale saleItem = (ShopSale)shopArgs[0];
        Shop shopItem = (Shop)shopArgs[1];
        if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(saleItem.CostValue, saleItem.CostType, true))
        {
            WaitingManager.getInstance().StartConnecting();
            Debug.Log("Local value" + GamerHelper.GetGameValue(LocalCache.Gamer, saleItem.CostType) + " type: " + saleItem.CostType.ToString());
            StatisticTools.CostVirtualCurrency("shopBuy", saleItem.CostValue, GamerHelper.GetGameValue(LocalCache.Gamer, saleItem.CostType) - saleItem.CostValue, saleItem.CostType);

            COTK.Controllers.DataSender.BuyShopItem(shopItem.Data.ShopID, saleItem.Index);
        }
    }

    /// <summary>
    /// Event args are the shop ID, the sale index and the obtained Item. A chest purchase opens the
    /// reward popup with a buy-again callback plus the stack and the VIP stack limit; then any buy
    /// popup is closed and the list rebuilt so the sold-out state appears.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.ShopBuyItem)]
    public void buyResult(model.GameEvent evt)
    {
        int shopID = (int)evt.getArgs()[0];
        int itemIndex = (int)evt.getArgs()[1];
        Item item = (Item)evt.getArgs()[2];
        Shop shopItem = LocalCache.Gamer.ShopList.Find(s => s.Data.ShopID == shopID);
        ShopSale saleItem = shopItem.SaleList.Find(s => s.Index == itemIndex);
        ItemSource ItemSource = ItemHelper.getItemSource(saleItem.ItemID);

        WaitingManager.getInstance().StopConnecting();
        if (ItemSource.IsChest)
        {
            //弹出礼包领取
            List<object> shopRewardArgs = new List<object>();
            shopRewardArgs.Add(item);
            shopRewardArgs.Add(null);
            shopRewardArgs.Add(ItemSource.Rarity);
            shopRewardArgs.Add(new OnEvent(onBuyAgain));
            shopRewardArgs.Add(saleItem.Stack);
            shopRewardArgs.Add(Calculation.Instance().GetBlackMarketStackNumber(LocalCache.Gamer.VIPLevel));
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopRewardControl", shopRewardArgs, false, false);

        }

        if (shopBuyMgr != null)
        {
            shopBuyMgr.close(null);
        }

        initList();
    }

    private void onBuyAgain(object arg)
    {
        onConfirmClick(shopArgs);
    }

    /// <summary>
    /// Page bounds: onLeftClick stops at 0 and onRightClick at GlobalVar.MaxVIPLevel, and each move
    /// redraws the page.
    /// </summary>
    private void onLeftClick(object arg)
    {
        if (vipIndex > 0)
        {
            vipIndex--;
            refreshVip();
        }
    }

    private void onRightClick(object arg)
    {
        if (vipIndex < GlobalVar.MaxVIPLevel)
        {
            vipIndex++;
            refreshVip();
        }
    }
}
