/*
 * Drives the top-up pop-up. It loads the panel prefab, wires the panel's buttons to handlers here,
 * and rebuilds the content from Update rather than directly inside callbacks. Tab switches,
 * purchase results and server notifications only set needRefresh or stamp frameCount. Update then
 * runs initData once both the menu and the shop icon atlas are loaded, and builds the charge list
 * at least one frame after it was requested. Charge rows are pooled: clearData moves grid children
 * into the panel's rootCache, and showList takes them back from there before instantiating new
 * ones. Notification handlers are bound after the UI finishes opening and unbound in destory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model;
using COTK;
using COTK.Controllers;
using COTK.Game;
using CYMEZO.Game;
using DrasaNia.Framework;
using CYMEZO.UIData;
using ui;
using utils;

/// <summary>
/// 说明：充值界面
/// </summary>
public class PopShopChargeManager : PopManager
{

    /// <summary>
    /// 通常购买GEM
    /// </summary>
    public const int TABLIST_NORMAL = 0;

    /// <summary>
    /// 钻石购买
    /// </summary>
    public const int TABLIST_DIAMOND = 2;

    /// <summary>
    /// 购买VIP和购买GEM里的VIPICON
    /// </summary>
    public const int TABLIST_VIP = 1;

    /// <summary>
    /// 预设面板路径
    /// </summary>
    protected const string PANEL_PREFAB = "PopShopChargeMenu";

    /// <summary>
    /// 界面Label
    /// </summary>
    protected const int ITEM_LABELNAME = 0;

    /// <summary>
    /// 描述label
    /// </summary>
    protected const int ITEM_LABELDESC = 1;

    /// <summary>
    /// 图标
    /// </summary>
    protected const int ITEM_IMGRES = 2;

    /// <summary>
    /// 资源label
    /// </summary>
    protected const int ITEM_LABELRES = 3;

    /// <summary>
    /// 图标位置
    /// </summary>
    protected const int ITEM_ICONPOS = 4;

    /// <summary>
    /// 售罄图标
    /// </summary>
    protected const int ITEM_IMGSOLDOUT = 5;

    /// <summary>
    /// 限购数量
    /// </summary>
    protected const int ITEM_LABELLIMIT = 6;

    /// <summary>
    /// 当前的页面index
    /// </summary>
    protected int currentTabIndex;

    /// <summary>
    /// 头像列表
    /// </summary>
    protected HeroHeadPrefab heroList;

    /// <summary>
    /// 头像对象列表
    /// </summary>
    protected GameObject[] heroItems;

    /// <summary>
    /// 装备对象列表
    /// </summary>
    protected GameObject[] equipMergeItems;

    /// <summary>
    /// 装备刷新列表
    /// </summary>
    protected EquipItemPrefab equipMergeList;

    /// <summary>
    /// 商城资源列表
    /// </summary>
    protected GameObject[] shopIcons;

    /// <summary>
    /// 商城列表
    /// </summary>
    protected ShopIconPrefab shopIconList;

    /// <summary>
    /// 充值图标列表
    /// </summary>
    protected ChargeIconPrefab chargeIconList;

    /// <summary>
    /// 充值资源列表
    /// </summary>
    protected GameObject[] chargeIcons;

    /// <summary>
    /// 面板对象
    /// </summary>
    protected GameObject windowPanel;

    /// <summary>
    /// 挂载的脚本面板
    /// </summary>
    protected PopShopChargeMenu panelmenu;

    /// <summary>
    /// 加载主面板
    /// </summary>
    private bool MenuLoaded;

    /// <summary>
    /// 加载子面板
    /// </summary>
    private bool ItemLoaded;

    /// <summary>
    /// 头像面板
    /// </summary>
    private bool HeadLoaded;

    /// <summary>
    /// 加载商城管理
    /// </summary>
    private bool ShopLoaded;

    /// <summary>
    /// 是否需要刷新
    /// </summary>
    private bool needRefresh;

    /// <summary>
    /// 商城管理脚本
    /// </summary>
    private PopShopBuyManager shopBuyMgr;

    /// <summary>
    /// 当前显示的VIP等级
    /// </summary>
    private int vipIndex;

    /// <summary>
    /// VIP描述列表
    /// </summary>
    private List<string> vipDesc = new List<string>();

    /// <summary>
    /// 商品列表
    /// </summary>
    private List<ShopSale> salelist = new List<ShopSale>();

    /// <summary>
    /// Frame number at which initList asked for a list rebuild; -1 means nothing is pending. Update
    /// compares it with Time.frameCount so showList runs on a later frame than the request, then
    /// resets it to -1.
    /// </summary>
    private int frameCount = -1;

    /// <summary>
    /// 充值列表
    /// </summary>
    private int[] chargeItemIndex = new int[]{
        0,
        3,
        4,
        5,
        6,
        7,
        1,
        2,
        8
    };

    /// <summary>
    /// 构造函数
    /// </summary>
    public PopShopChargeManager()
    {

    }

    /// <summary>
    /// override方法，用于开启界面，但如果嵌套时，需要用openUI，以防堆栈
    /// </summary>
    /// <param name="arg">传参，结构由具体的传参方决定，这个是跳转的标签</param>
    public override void open(object arg)
    {
        // The VIP page starts at the player's own level. onLeftClick and onRightClick then move
        // this index between 0 and GlobalVar.MaxVIPLevel without touching the player's data.
        vipIndex = (int)LocalCache.Gamer.VIPLevel;

        if (arg != null)
        {
            // The argument must be a List<object> whose first element is the tab index as a
            // string, e.g. "1" opens the VIP tab. Any other shape throws on the cast or the parse.
            List<object> lists = (List<object>)arg;
            if (lists[0] != null)
            {
                String tablistIndex = (String)lists[0];

                currentTabIndex = int.Parse(tablistIndex);
                // A request for the diamond tab becomes the normal tab so initData can choose. It
                // shows the first-charge page while that reward applies, and falls through to the
                // diamond list otherwise.
                if (currentTabIndex == TABLIST_DIAMOND)
                {
                    currentTabIndex = TABLIST_NORMAL;
                }
            }
        }
        // onPanelInstantiated receives the created panel and sets the loaded flags.
        // onOpenCompleted runs once opening finishes and binds the Observer methods.
        UIManager.getInstance().openUI(new string[] { PANEL_PREFAB }, onOpenCompleted, new ui.OnInstantiateOver[] { onPanelInstantiated },anchor);
    }

    /// <summary>
    /// override方法，用于销毁界面
    /// </summary>
    /// <param name="arg"></param>
    public override void destory(object arg)
    {
        // Removes this object from notification delivery before the panel is closed and the object
        // destroyed.
        ClientNotifier.Instance().Unbind(this);

        if (shopBuyMgr != null) shopBuyMgr.close(null);

        if (panelmenu != null)
        {
            // clearData runs before close because it walks panelmenu.shopGrid and reparents every
            // row into panelmenu.rootCache.
            clearData();
            panelmenu.close();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// override方法，用于隐藏界面，但是不销毁
    /// </summary>
    /// <param name="arg"></param>
    public override void hide(object arg)
    {

        if (panelmenu != null)
        {
            clearData();
            panelmenu.close();
        }

    }

    /// <summary>
    /// override方法，用于刷新界面
    /// </summary>
    /// <param name="arg"></param>
    public override void reopen(object arg)
    {
        // Passing no argument keeps currentTabIndex at its last value, while vipIndex is reset to
        // the player's level.
        open(null);
    }

    /// <summary>
    /// 主循环
    /// </summary>
    void Update()
    {
        // Both flags are set together in onPanelInstantiated. Until then, requests made by
        // handlers simply wait in needRefresh and frameCount.
        if (MenuLoaded && ShopLoaded)
        {
            if (needRefresh)
            {
                // Each request causes one initData call, however many handlers set the flag during
                // the same frame.
                needRefresh = false;
                initData();
            }

            // The strict < makes the list build on a frame after the one that called initList. The
            // tab check skips the build if another tab is showing; frameCount then stays set until
            // the diamond tab is shown and initList stamps it again.
            if (frameCount != -1 && frameCount < Time.frameCount && currentTabIndex == TABLIST_DIAMOND)
            {
                // showList fills the grid, and refreshGridList asks the UIGrid to lay out the new
                // children.
                showList();
                refreshGridList();
                frameCount = -1;
            }
        }
    }

    /// <summary>
    /// 加载完成回调，用于绑定通知
    /// </summary>
    /// <param name="go"></param>
    private void onOpenCompleted(GameObject go)
    {
        ClientNotifier.Instance().Bind<PopShopChargeManager>(this);
    }

    /// <summary>
    /// onEvent绑定
    /// </summary>
    /// <param name="window"></param>
    private void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;

        if (windowPanel != null)
        {
            // Every button of the menu is routed to a handler in this class. The arguments the
            // panel passes are parsed by onTabClick and onItemClick.
            panelmenu = windowPanel.GetComponent<PopShopChargeMenu>();
            panelmenu.registerTabButton(new OnEvent(onTabClick));
            panelmenu.registerCloseButton(new OnEvent(onCloseClick));
            panelmenu.registerItemButton(new OnEvent(onItemClick));
            panelmenu.registerGotoChargeButton(new OnEvent(onGoToChargeClick));
            panelmenu.registerLeftButton(new OnEvent(onLeftClick));
            panelmenu.registerRightButton(new OnEvent(onRightClick));
            panelmenu.registerVipButton(new OnEvent(onVipClick));
            panelmenu.registerGetRewardButton(new OnEvent(onGetReward));
          
            MenuLoaded = true;
            // needRefresh makes the next Update run the first initData pass.
            needRefresh = true;

            shopIconList = panelmenu.getShopIcon().GetComponent<ShopIconPrefab>();
            shopIcons = shopIconList.atlasPrefab;
            ShopLoaded = true;
            
            chargeIconList = panelmenu.getChargeIcon().GetComponent<ChargeIconPrefab>();
            chargeIcons = chargeIconList.atlasPrefab;
        }
    }

    /// <summary>
    /// 初始化页面数据
    /// </summary>
    private void initData()
    {
        if (panelmenu != null)
        {
            // The requested tab is shown first. The normal tab may still be swapped for the
            // diamond tab below, in which case showTab is called a second time.
            panelmenu.showTab(currentTabIndex);

            if (currentTabIndex == TABLIST_VIP)
            {
                refreshVip();
            }
            else if (currentTabIndex == TABLIST_DIAMOND)
            {
                initList();
            }
            else
            {
                // The first-charge reward is the ChargeRMB reward source with CompareValue 0. If
                // the config has none, there is no first-charge page and the diamond list is shown
                // instead.
                List<RewardSource> sourceList = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();

                RewardSource rewardSrc = (RewardSource)sourceList.Find(delegate(RewardSource r)
                {
                    return r.CompareValue == 0 && r.Type == RewardType.ChargeRMB;
                });
                if (rewardSrc == null)
                {
                    currentTabIndex = TABLIST_DIAMOND;
                    panelmenu.showTab(currentTabIndex);
                    initList();
                    return;
                }

                Reward reward = LocalCache.Gamer.RewardList.Find(delegate(Reward r)
                {
                    return r.RewardID == rewardSrc.RewardID;
                });

                RewardHistory history = LocalCache.Gamer.RewardHistoryList.Find(delegate(RewardHistory r)
                {
                    return r.RewardID == rewardSrc.RewardID;
                });

                // The first-charge page is skipped only when the reward is absent from RewardList
                // and present in RewardHistoryList. Every other combination, including neither
                // list holding it, runs initFirstCharge.
                if (reward == null && history != null)
                {
                    currentTabIndex = TABLIST_DIAMOND;
                    panelmenu.showTab(currentTabIndex);
                    initList();
                }
                else
                {
                    initFirstCharge();
                }
                
            }
            // Concatenating with an empty string turns the level number into its display text.
            panelmenu.setVipLv(String.Concat(LocalCache.Gamer.VIPLevel, string.Empty));
            if (LocalCache.Gamer.VIPLevel < GlobalVar.MaxVIPLevel)
            {
                panelmenu.setVipMoreLevelNum(String.Concat(LocalCache.Gamer.VIPLevel + 1, string.Empty));

                // Progress is measured within the current level. With a level threshold of 100, a
                // next-level threshold of 300 and VIP exp of 150: levelExp is 200, exp is 50, the
                // remaining amount shown is 150, the slider is 0.25 and its text is "50/200".
                int currentExp = UnityEngine.Mathf.Max(0, Calculation.Instance().GetLevelExp(LocalCache.Gamer.VIPLevel, ExpType.VIP, null,100));


                int targetExp = Calculation.Instance().GetLevelExp(LocalCache.Gamer.VIPLevel + 1, ExpType.VIP, null, 100);
                int levelExp = targetExp - currentExp;

                int exp = LocalCache.Gamer.VIPData.Exp - currentExp;
                panelmenu.setVipMoreNum(string.Empty + (levelExp - exp));
                // setVipSliderNum is overloaded: the float sets the bar's fill and the string sets
                // its caption.
                panelmenu.setVipSliderNum((float)exp / (float)levelExp);
                panelmenu.setVipSliderNum(exp + "/" + levelExp);
            }
            else
            {
                // At the top VIP level there is no next level, so every progress field shows "-"
                // and the bar is full.
                panelmenu.setVipMoreLevelNum("-");
                panelmenu.setVipMoreNum("-");
                panelmenu.setVipSliderNum("-");
                panelmenu.setVipSliderNum(1.0f);
            }

            // Silver is read from the value list by type; a player without a Money entry shows 0.
            GameValue gameValue = LocalCache.Gamer.ValueList.Find(delegate(GameValue p)
            {
                return p.Type == GameValueType.Money;
            });

            int money = 0;
            if (gameValue != null)
            {
                money = gameValue.Value;
            }
            panelmenu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
            panelmenu.setMoneyNum(string.Empty + money);
        }
    }

    /// <summary>
    /// 通知的注册，用于钻石发生改变时
    /// </summary>
    [Observer(NotifyType.GamerChangeRMB)]
    public void onGamerChangeRMB(GameEvent evt)
    {
        // Shares GamerChangeRMB with buyResult. This handler only updates the gem count, while
        // buyResult also opens the reward pop-up and schedules a refresh.
        panelmenu.setGemNum(string.Empty + LocalCache.Gamer.RMB);
    }

    /// <summary>
    /// 通知的注册，用于银币发生改变时
    /// </summary>
    [Observer(NotifyType.GamerChangeMoney)]
    public void onGamerChangeMoney(GameEvent evt)
    {
        GameValue gameValue = LocalCache.Gamer.ValueList.Find(delegate(GameValue p)
        {
            return p.Type == GameValueType.Money;
        });

        int money = 0;
        if (gameValue != null)
        {
            money = gameValue.Value;
        }
        panelmenu.setMoneyNum(string.Empty + money);
    }

    /// <summary>
    /// 初始化首充页面
    /// </summary>
    private void initFirstCharge()
    {
        // Hides the VIP description for the first-charge page; showList turns it back on.
        panelmenu.showVipDesc(false);

        // A new icon is instantiated from the first charge icon prefab on each call and handed to
        // setFirstIcon.
        GameObject icon = Instantiate(chargeIcons[0]) as GameObject;

        ChargeIconComponent guiIcon = icon.GetComponent<ChargeIconComponent>();

        List<RewardSource> sourceList = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();
        // Same lookup as in initData. initData calls this method only after finding the source, so
        // rewardSrc is non-null on that path.
        RewardSource rewardSrc = (RewardSource)sourceList.Find(delegate(RewardSource r)
        {
            return r.CompareValue == 0 && r.Type == RewardType.ChargeRMB;
        });

        Reward reward = LocalCache.Gamer.RewardList.Find(delegate(Reward r)
        {
            return r.RewardID == rewardSrc.RewardID;
        });

        RewardHistory history = LocalCache.Gamer.RewardHistoryList.Find(delegate(RewardHistory r)
        {
            return r.RewardID == rewardSrc.RewardID;
        });

        // The claim button appears only while the reward is in RewardList. onGetReward repeats the
        // same check before sending the request.
        if (reward != null)
        {
            panelmenu.showGetReward(true);
        }
        else {
            panelmenu.showGetReward(false);
        }
        guiIcon.setIcon(1, 0);
        panelmenu.setFirstIcon(icon);

    }

    /// <summary>
    /// 当前VIP界面
    /// </summary>
    private void refreshVip()
    {
        panelmenu.showVipDesc(true);
        panelmenu.showVipBtn(false);

        // Caption and text follow the browsed vipIndex, not the player's actual level.
        String vipCaption = "VIP" + vipIndex;
        String vipDesc = LanguageCache.Get("VIP_" + vipIndex);

        // Language entries hold line breaks as a backslash followed by n; these are turned into
        // real newlines for the label.
        vipDesc = vipDesc.Replace("\\n", "\n");

        panelmenu.setVipDesc(vipDesc);
        panelmenu.setVipName(vipCaption);
    }

    /// <summary>
    /// 查询结果的通知，查到获得商品后，会回到这个函数进行刷新
    /// </summary>
    [Observer(NotifyType.ShopUpdate)]
    public void queryResult(GameEvent evt)
    {
        // Ends the waiting indicator and schedules a list rebuild. The rebuild still happens only
        // if the diamond tab is showing when Update runs.
        WaitingManager.getInstance().StopConnecting();
        initList();
    }

    /// <summary>
    /// 展示列表
    /// </summary>
    private void showList()
    {
        if (panelmenu != null)
        {
            panelmenu.showVipDesc(true);
            panelmenu.showVipBtn(true);

            // currentTabIndex indexes both shopGrid and shopPanel. Update calls this method only
            // while the diamond tab is current.
            UIGrid currentGrid = panelmenu.shopGrid[currentTabIndex];
            // Returning all current rows to rootCache first lets the loop below reuse them instead
            // of instantiating new rows each time.
            clearData();

            salelist.Clear();   
           
            // Builds one ShopSale per entry of chargeItemIndex, in that array's order. Each entry
            // is the charge index that GetPayAmount prices and that onItemClick later sends with
            // ChargeRMB.
            for (int i = 0; i < chargeItemIndex.Length; i++)
            {
                ShopSale sale = new ShopSale();
                    sale = new ShopSale();
                    sale.Index = chargeItemIndex[i];
                    sale.CostType = GameValueType.RMBTradable;
                    sale.CostValue = Calculation.Instance().GetPayAmount(sale.Index);
                    salelist.Add(sale);
                
            }
            UIScrollView scrollView = panelmenu.shopPanel[currentTabIndex].transform.GetComponent<UIScrollView>();

            List<ChargeReward> chargeReward = LocalCache.Gamer.VIPData.ChargeRewardList;
            // A ChargeReward with Index -1 and a remaining Number applies to every row. When
            // present, it overrides the per-row bonuses below.
            ChargeReward chargeSpecial = chargeReward.Find(delegate(ChargeReward r)
            {
                return r.Index == -1 && r.Number > 0;
            });

            bool haveSpecial = false;

            if (chargeSpecial != null)
            {
                haveSpecial = true;
            }
            

            foreach(ShopSale shopItem in salelist){
               
                Transform cachedTransform = null;
                // Taking child 0 works because transToGameobject reparents the row into the grid,
                // so the next iteration sees the next pooled row. A new row is instantiated only
                // when the pool is empty.
                if (panelmenu.rootCache.transform.childCount > 0)
                {
                    cachedTransform = panelmenu.rootCache.transform.GetChild(0);
                }
                else
                {
                    cachedTransform = (Instantiate(panelmenu.shopItem) as GameObject).transform;
                }
                cachedTransform.gameObject.SetActive(true);
              
                UIDragScrollView dragScrollView = cachedTransform.GetComponent<UIDragScrollView>();
                dragScrollView.scrollView = scrollView;

                // Among this charge index's bonuses that still have uses left, the one with the
                // largest Factor is kept; on a tie the first one found wins.
                List<ChargeReward> chargeReward2 = chargeReward.FindAll(delegate(ChargeReward r)
                {
                    return r.Index == shopItem.Index && r.Number > 0;
                }).ToList();

                ChargeReward chargefactorMax = null;

                if (chargeReward2.Count > 0)
                {
                    foreach (ChargeReward reward in chargeReward2)
                    {
                        if (chargefactorMax == null)
                        {
                            chargefactorMax = reward;
                        }
                        else {
                            if (chargefactorMax.Factor < reward.Factor)
                            {
                                chargefactorMax = reward;
                            }
                        }
                    }
                }

                String freeDesc = string.Empty; 
                String title = string.Empty;
                // A positive index is a gem pack titled with its GetRMB amount. Index 0, and any
                // other non-positive index, gets the month card texts.
                if (shopItem.Index > 0)
                {
                    int value = Calculation.Instance().GetRMB(shopItem.Index);

                    title = String.Concat(value, TxtConstants.TXT_GEM);

                    if (haveSpecial)
                    {
                        // With the shared bonus, the per-row reward is dropped, so no limit count
                        // is shown. Bonus gems are value × (Factor − 1): 60 gems with Factor 2
                        // gives 60 free, and with Factor 1.5 gives 30. The int cast truncates.
                        chargefactorMax = null;
                        value = (int)(value * (chargeSpecial.Factor - 1));
                        freeDesc = String.Concat(TxtConstants.TXT_FREEGET, value, TxtConstants.TXT_GEM);
                    }
                    else if (chargefactorMax != null && chargefactorMax.Number > 0)
                    {
                        value = (int)(value * (chargefactorMax.Factor - 1));
                        freeDesc = String.Concat(TxtConstants.TXT_FREEGET, value, TxtConstants.TXT_GEM);    
                    }
                }
                else
                {
                    freeDesc = TxtConstants.TXT_MONTHVIP;
                    title = TxtConstants.TXT_MONTHVIPTITLE;
                }

                transToGameobject(shopItem, cachedTransform, currentGrid, freeDesc, title, chargefactorMax);
                NGUITools.MarkParentAsChanged(cachedTransform.gameObject);

                if (shopItem.Index == 0)
                {

                    // TimeSpan.Days truncates, so the card is greyed only with more than 3 whole
                    // days left. With 3 days 23 hours, Days is 3 and the row stays active. Past
                    // expiry the span is negative and the row is active too.
                    TimeSpan dateSpan = LocalCache.Gamer.VIPData.MonthVIPExpireTime - LocalCache.Server.ServerTime;

                    //不能购买置灰处理
                    if (dateSpan.Days > 3)
                    {
                        // Greying alone does not block clicks; disabling the collider stops the
                        // row's button from receiving touches.
                        NGUItools.SpriteChangeToGrey(cachedTransform.gameObject,true);
                        cachedTransform.gameObject.collider.enabled = false;
                    }
                    else {
                        NGUItools.SpriteChangeToColor(cachedTransform.gameObject,new Color(1,1,1,1),true);
                        cachedTransform.gameObject.collider.enabled = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 初始化覆盖列表的方法
    /// 
    /// </summary>
    private void initList()
    {

        if (panelmenu != null)
        {
            // Only records the current frame; Update builds the list on a later frame. Several
            // calls within one frame therefore produce a single rebuild.
            frameCount = Time.frameCount;
        }
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    private void refreshGridList()
    {
        if (panelmenu != null)
        {
            UIGrid currentGrid = panelmenu.shopGrid[currentTabIndex];
            if (currentGrid != null)
            {
                // repositionNow makes the UIGrid lay out its children again, including the rows
                // just added by showList.
                currentGrid.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// 把对象指派到游戏物体的函数注释
    /// </summary>
    /// <param name="obj">对象</param>
    /// <param name="cacheObj">游戏物体</param>
    /// <param name="grid">当前的布局</param>
    /// <param name="desc">描述</param>
    /// <param name="title">标题</param>
    /// <param name="charge">充值对象</param>
    protected void transToGameobject(object obj, Transform cacheObj, UIGrid grid, string desc, string title, ChargeReward charge = null)
    {
        if (obj is ShopSale)
        {
            Transform item = cacheObj;
            ShopSale shopItem = (ShopSale)obj;

            UIButtonMessageWithArg button = item.GetComponent<UIButtonMessageWithArg>();
            // The button argument is the charge index as a string. onItemClick parses it back and
            // looks up the ShopSale in salelist.
            button.args = shopItem.Index + string.Empty;

            UIRefrence uiRefrence = item.GetComponent<UIRefrence>();

            // Unity's Destroy takes effect at the end of the frame, so childCount does not drop
            // inside the loop and indexing by j reaches every old icon.
            if (uiRefrence.objs[ITEM_ICONPOS].transform.childCount > 0)
            {
                for (int j = 0; j < uiRefrence.objs[ITEM_ICONPOS].transform.childCount; ++j)
                {
                    Transform childitem = uiRefrence.objs[ITEM_ICONPOS].transform.GetChild(j);
                    Destroy(childitem.gameObject);
                }
            }

            GameObject icon = null;

            ItemSource itemSrc = ItemHelper.getItemSource(shopItem.ItemID);

            // Every row uses the first shop icon prefab, which setShopIcon fills from the sale.
            icon = Instantiate(shopIcons[0]) as GameObject;

            ShopIconComponent guiIcon = icon.GetComponent<ShopIconComponent>();
            guiIcon.setShopIcon(shopItem, ITEM_IMGSOLDOUT);

            NGUITools.MarkParentAsChanged(icon);

            if (icon == null)
            {
                return;
            }

            // The icon holder is scaled to 1.3, while the icon under it keeps unit local scale.
            uiRefrence.objs[ITEM_ICONPOS].transform.localScale = new Vector3(1.30f, 1.30f, 1.30f);

            icon.transform.parent = uiRefrence.objs[ITEM_ICONPOS].transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            uiRefrence.objs[ITEM_LABELNAME].GetComponent<UILabel>().text = title;
            uiRefrence.objs[ITEM_LABELDESC].GetComponent<UILabel>().text = desc;

            // MenuData.ResName is indexed by the cost type's integer value, which is RMBTradable
            // for every row built by showList.
            uiRefrence.objs[ITEM_IMGRES].GetComponent<UISprite>().spriteName = MenuData.ResName[(int)shopItem.CostType];
            uiRefrence.objs[ITEM_LABELRES].GetComponent<UILabel>().text = shopItem.CostValue + string.Empty;


            // The limit count is written only when a per-row bonus with remaining uses is passed.
            // Otherwise that object is moved to local z 30000 rather than deactivated.
            if (charge != null && charge.Number > 0)
            {
                uiRefrence.objs[ITEM_LABELLIMIT].GetComponent<UILabel>().text = charge.Number + string.Empty;
                uiRefrence.objs[ITEM_IMGSOLDOUT].transform.localPosition = Vector3.zero;
            }
            else
            {
                uiRefrence.objs[ITEM_IMGSOLDOUT].transform.localPosition = new Vector3(0, 0, 30000);
            }

            // Moving the row out of rootCache is what lets showList take the next pooled row from
            // child 0.
            item.parent = grid.transform;
            item.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    private void clearData()
    {
        // Null grid slots are skipped.
        for (int j = 0; j < panelmenu.shopGrid.Length; j++)
        {
            UIGrid grid = panelmenu.shopGrid[j];
            if (grid == null)
            {
                continue;
            }

            if (grid.transform.childCount > 0)
            {
                // Each pass reparents child 0 to rootCache, so the grid's childCount falls by one
                // per pass and the loop ends. Rows are kept for reuse; only their icons are
                // destroyed.
                while (grid.transform.childCount > 0)
                {
                    Transform item = grid.transform.GetChild(0);
                    UIRefrence uiRefrence = item.GetComponent<UIRefrence>();

                    if (uiRefrence.objs[ITEM_ICONPOS].transform.childCount > 0)
                    {
                        for (int k = 0; k < uiRefrence.objs[ITEM_ICONPOS].transform.childCount; ++k)
                        {
                            Transform childitem = uiRefrence.objs[ITEM_ICONPOS].transform.GetChild(k);
                            Destroy(childitem.gameObject);
                        }
                    }

                    item.parent = panelmenu.rootCache.transform;
                    item.transform.localPosition = Vector3.zero;
                    NGUITools.MarkParentAsChanged(item.gameObject);
                }
            }
            
        }
    }

    
    /// <summary>
    /// 点击某项item的动作
    /// </summary>
    /// <param name="arg"></param>
    private void onItemClick(object arg)
    {
        if (arg == null)
        {
            return;
        }
        // The argument is the charge index string set by transToGameobject. The matching ShopSale
        // is looked up in salelist as left by the last showList.
        int index = int.Parse((string)arg);

        // The waiting indicator started here is stopped by chargeRmbDone, chargeMonthVIPDone or
        // queryResult when their notifications arrive.
        WaitingManager.getInstance().StartConnecting();

        ShopSale sale = salelist.Find(delegate(ShopSale s)
        {
            return s.Index == index;
        });

        string title = string.Empty;
        if (sale.Index > 0)
        {
            int value = Calculation.Instance().GetRMB(sale.Index);

            title = String.Concat(value, TxtConstants.TXT_GEM);
        }
        else
        {
            title = TxtConstants.TXT_MONTHVIPTITLE;
        }
        // The purchase title is stored in VarHolder before ChargeRMB is sent, using the same
        // gem-or-month-card rule as showList.
        VarHolder.UserBuyItemSubject = title;
        DataSender.ChargeRMB(index);
    }

    /// <summary>
    /// 跳转
    /// </summary>
    /// <param name="arg"></param>
    private void onGoToChargeClick(object arg)
    {
        // Also reached when the first-charge reward pop-up calls onRewardClose.
        showTablist(TABLIST_DIAMOND);
    }

    /// <summary>
    /// 刷新回调
    /// </summary>
    /// <param name="arg"></param>
    private void onRereshSender(object arg)
    {

    }
   
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="arg"></param>
    private void onCloseClick(object arg)
    {
        close(null);
    }

    /// <summary>
    /// Tab跳转面板
    /// </summary>
    /// <param name="arg"></param>
    private void onTabClick(object arg)
    {
        if (arg != null)
        {
            String tablistIndex = (String)arg;

            int index = int.Parse(tablistIndex);

            showTablist(index);
        }
    }

    /// <summary>
    /// tab跳转函数
    /// </summary>
    /// <param name="index"></param>
    protected void showTablist(int index)
    {
        if (panelmenu != null)
        {
            // Selecting the tab already shown does nothing. Otherwise the change is applied by
            // initData on the next Update.
            if (currentTabIndex == index)
            {
                return;
            }

            currentTabIndex = index;

            updateTablist(index);
        }

    }

    /// <summary>
    /// 切换label页的刷新函数
    /// </summary>
    /// <param name="index"></param>
    protected void updateTablist(int index)
    {
        if (panelmenu != null)
        {
            needRefresh = true;
        }
    }

    /// <summary>
    /// onConfirmClick
    /// </summary>
    /// <param name="arg"></param>
    private void onConfirmClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        // Expects a two-element list: the ShopSale at 0 and its Shop at 1. The purchase is sent
        // only if the main menu reports enough of the cost resource.
        List<object> list = (List<object>)arg;

        ShopSale sale = (ShopSale)list[0];
        Shop shop = (Shop)list[1];

        if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(sale.CostValue, sale.CostType, false))
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.BuyShopItem(shop.Data.ShopID, sale.Index);
        }
    }

    /// <summary>
    /// 购买月卡结果的通知
    /// </summary>
    [Observer(NotifyType.GamerBuyMonthVIP)]
    public void chargeMonthVIPDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        // The refresh recomputes the first-charge state and VIP progress, and on the diamond tab
        // schedules the list with its new limits.
        needRefresh = true;
    }

    /// <summary>
    /// 充值成功，钻石变化通知
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.GamerBuyRMB)]
    public void chargeRmbDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        needRefresh = true;
    }

    /// <summary>
    /// 钻石变化时弹出获得钻石的奖励窗口
    /// </summary>
    /// <param name="evt"></param>
    [Observer(NotifyType.GamerChangeRMB)]
    public void buyResult(GameEvent evt)
    {
        // The first event argument is read as the gained gem amount and shown as a single RMB
        // value in the reward box.
        int value = (int)evt.getArgs()[0];
        
        List<GameValue> gameValueArray = new List<GameValue>();
        GameValue gameValue = new GameValue();
        gameValue.Type = GameValueType.RMB;
        gameValue.Value = value;
        gameValueArray.Add(gameValue);

        List<object> arr = new List<object>();
        arr.Add(gameValueArray);
        // Slots follow the layout used in getRewardDone: value list, item list, callback, then 0
        // and the caption. Here there is no item list and no callback.
        arr.Add(null);
        arr.Add(null);
        arr.Add(0);
        arr.Add(TxtConstants.TXT_GET);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", arr, true, false);

        needRefresh = true;
    }

    /// <summary>
    /// 等级面板的向左按钮
    /// </summary>
    /// <param name="arg"></param>
    private void onLeftClick(object arg)
    {
        // Browsing stops at level 0 on the left and at GlobalVar.MaxVIPLevel on the right.
        if(vipIndex > 0){
            vipIndex--;
            refreshVip();
        }
    }

    /// <summary>
    /// 等级面板的向右按钮
    /// </summary>
    /// <param name="arg"></param>
    private void onRightClick(object arg)
    {
        if (vipIndex < GlobalVar.MaxVIPLevel)
        {
            vipIndex++;
            refreshVip();
        }
    }

    /// <summary>
    /// 等级面板的VIP按钮,
    /// </summary>
    /// <param name="arg"></param>
    private void onVipClick(object arg)
    {
        showTablist(TABLIST_VIP);
    }

    /// <summary>
    /// 领取首充奖励
    /// </summary>
    /// <param name="arg"></param>
    private void onGetReward(object arg)
    {
        List<RewardSource> sourceList = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();
        // Same first-charge lookup as initData; the claim is sent only while the reward is in
        // RewardList.
        RewardSource rewardSrc = (RewardSource)sourceList.Find(delegate(RewardSource r)
        {
            return r.CompareValue == 0 && r.Type == RewardType.ChargeRMB;
        });

        Reward reward = LocalCache.Gamer.RewardList.Find(delegate(Reward r)
        {
            return r.RewardID == rewardSrc.RewardID;
        });

        if (reward != null)
        {
            WaitingManager.getInstance().StartConnecting();
            // Remembering the ID lets getRewardDone tell this claim apart from RewardGet
            // notifications caused elsewhere.
            rewardCurrentID = rewardSrc.RewardID;
            DataSender.GetReward(rewardSrc.RewardID);
        }
    }
    [Observer(NotifyType.RewardGet)]
    public void getRewardDone(GameEvent evt)
    {
        // -1 means no claim from this window is pending, so the event is ignored.
        if (rewardCurrentID == -1)
        {
            return;
        }

        int rewardID = rewardCurrentID;

        WaitingManager.getInstance().StopConnecting();

        List<RewardSource> rewardSourceList = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();
        RewardSource reward = rewardSourceList.Find(delegate(RewardSource r)
        {
            return r.RewardID == rewardID;
        });

        List<object> arr = new List<object>();

        // The pop-up lists the configured values and items of the claimed reward. It is given
        // onRewardClose as its callback, which moves to the diamond tab.
        arr.Add(reward.RewardValueList);
        arr.Add(reward.RewardItemRewardList);
        arr.Add(new OnEvent(onRewardClose));
        arr.Add(0);
        arr.Add(TxtConstants.TXT_GET);

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", arr, true, false);
        // Reset so that later RewardGet events are ignored until another claim is sent.
        rewardCurrentID = -1;

    }


    /// <summary>
    /// ID of the first-charge reward being claimed, or -1 when none is pending. Set in onGetReward
    /// and cleared in getRewardDone.
    /// </summary>
    private int rewardCurrentID = -1;

    private void onRewardClose(object arg)
    {
        onGoToChargeClick(null);
    }
}
