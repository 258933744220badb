/*
 * Drives the hero list window in four menus: all heroes, selling, the gallery and hero fragments.
 * currentMenuIndex picks the menu and currentTabIndex filters it. refreshHeroList builds
 * HeroSortedList from LocalCache.Gamer for the active menu, then gives the RecycleList the
 * matching transform callback, which fills recycled head cells and wires their click handlers.
 * Menu and tab clicks change the two indexes and go through showTab, which either rebuilds at once
 * or first queries the hero wiki from the server. Server replies reach the Observer-tagged methods
 * only while the object is bound via Bind(this); each reply unbinds and rebuilds. In sell mode,
 * heroSellList and heroPrice are kept in step by updateInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using model;
using model.hero;
using utils;
using COTK.Models;
using COTK;
using COTK.Utils;
using System.Linq;
using COTK.Controllers;
using CYMEZO.UIData;
using OBRONEX.IntroSystem;
using CYMEZO.Game;
using DrasaNia.Framework;

public class HeroInfoListManager : HeroListManager
{
    /// <summary>
    /// Holds the cell that transToGameobject last turned into the plus (ADDED) cell; updateList
    /// plays the lock effect at its position after a slot purchase.
    /// </summary>
    private GameObject PlustBtn;
    /// <summary>
    /// Set when the list must be rebuilt before panelMenu exists (onInstantiated) or after setMenu;
    /// initData does the rebuild and clears the flag.
    /// </summary>
    private bool needRefreshList = false;

    /// <summary>
    /// Filled by HeroHelper.GetHeroList(LocalCache.Gamer, 1) on the first all-hero rebuild and
    /// reused after that; heroes in it are placed at the front of the all-hero list.
    /// </summary>
    private List<HeroContainer> formationList;

    #region 英雄列表界面相关功能

    #region 全英雄菜单

    /// <summary>
    /// Menu indexes are 0 all, 1 sell, 2 gallery and 3 fragments; any other value takes the sell
    /// branches in resetMenu and refreshHeroList.
    /// </summary>
    private static readonly int MENU_ALL = 0; //全英雄菜单项

    /// <summary>
    /// 当前显示的Tab索引
    /// </summary>
    private int currentTabIndex = TAB_ALL;

    /// <summary>
    /// 当前显示的Menu菜单索引
    /// </summary>
    private int currentMenuIndex = MENU_ALL;
    /// <summary>
    /// Tab indexes are compared against the number parsed from the tab button's string argument in
    /// onTabClick; only TAB_ALL pads the all-hero list with empty and plus cells.
    /// </summary>
    private static readonly int TAB_ALL = 0; //全部英雄标签
    private static readonly int TAB_LI = 1;  //力量英雄标签
    private static readonly int TAB_MING = 2; //敏捷英雄标签
    private static readonly int TAB_ZHI = 3; //智力英雄标签
    private static readonly int TAB_MAT = 4; //怪物标签
    private static readonly int TAB_GALLERY = 5; //图鉴标签
    private static readonly int MENU_SELL = 1; //出售菜单项
    private static readonly int MENU_GALLERY = 2; //图鉴菜单项
    /// <summary>
    /// Fragment menu, entered through onHeroChipsClick; its list is built from fragment items and
    /// forge recipes, not from owned heroes.
    /// </summary>
    private static readonly int MENU_HEROFRAGMENT = 3;
    

    /// <summary>
    /// 当前显示的英雄列表排序类型
    /// </summary>
    private HeroSortType sortType = HeroSortType.RANK;
    #endregion

    #region 英雄出售菜单

    //当前可出售英雄列表
    private List<HeroContainer> heroSellList;
    //当前出售的英雄总价
    private int heroPrice;
    //当前可出售英雄列表是否初始化
    private bool isFirst = true;
    //商店当前点击进度
    private int frameCount = -1;

    #endregion

    //当前查看来源的碎片英雄
    private HeroContainer heroChipsCon;
    //碎片来源列表
    private List<CampaignSource> fromList;

    /// <summary>
    /// 英雄列表初始化时初始化不同tab和menu下对应的图标值
    /// </summary>
    protected override void initData()
    {
        // Without a panel nothing is registered and any pending rebuild stays pending. The count
        // label reads owned/max, e.g. 37 heroes with 50 slots shows "37/50".
        if (panelMenu != null)
        {
            panelMenu.setNum(LocalCache.Gamer.HeroList.Count + "/" + LocalCache.Gamer.MaxHeroSlotNumber);                     
            panelMenu.registerSellClick(onSellClick);
            panelMenu.registerGalleryClick(onGalleryClick);
            panelMenu.registerConfirmClick(onConfirmClick);
            panelMenu.registerInfoClick(onInfoClick);
            panelMenu.registerTabButton(onTabClick);
            panelMenu.registerFusionClick(onFusionClick);
            panelMenu.showTab(currentTabIndex);
            panelMenu.registerSortClick(OnSortClick);
            panelMenu.registerChipsClick(onHeroChipsClick);
            // Completes a rebuild that onInstantiated or setMenu deferred because the panel was
            // not yet available.
            if (needRefreshList)
            {
                refreshHeroList();
                needRefreshList = false;
            }
        }
    }
    /// <summary>
    /// Only forwards the per-frame call to the base class.
    /// </summary>
    protected virtual void Update()
    {
        base.Update();
    }
    #endregion

    #region  基类接口

    /// <summary>
    /// Also called again by updateList and HeroSell with the same window to rebuild the list after
    /// a server reply. ListLoaded and needRefresh are set for the base class whether or not the
    /// rebuild ran here.
    /// </summary>
    protected override void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            this.window.transform.localPosition = new Vector3(-51, -55, 0);
            menu = this.window.GetComponent<HeroList>();         
            // The panel may come after the list; initData then refreshes the list once both are in.
            if (panelMenu != null) refreshHeroList(); else needRefreshList = true;
            ListLoaded = true;
            needRefresh = true;
        }
    }

    /// <summary>
    /// The menu roots are hidden before the base class destroys the list, and a binding left by a
    /// request that got no reply (a refused room purchase) is dropped.
    /// </summary>
    protected override void destoryList(object arg)
    {
        COTK.ClientNotifier.Instance().Unbind(this);
        // closeAllMenu dereferences panelMenu without a check, so the panel must still exist when
        // the list is destroyed.
        closeAllMenu();
        base.destoryList(arg);
    }

    #endregion

    /// <summary>
    /// Only records the menu and raises the refresh flags; the list is rebuilt when initData next
    /// runs with a panel. Choosing sell also re-sorts the gamer's hero list by level.
    /// </summary>
    public void setMenu(int menuIndex)
    {
        currentMenuIndex = menuIndex;
        if(currentMenuIndex == MENU_SELL)
        {
            //一进入出售界面 按照等级进行排序
            HeroHelper.SortHeroList(LocalCache.Gamer, HeroSortType.LEVEL, false);
        }
        needRefreshList = true;
        needRefresh = true;

    }

    /// <summary>
    /// 关闭当前所有的英雄tab和menu菜单
    /// </summary>
    private void closeAllMenu()
    {

        // Hides the fusion root and the container that holds the back button; resetMenu turns both
        // on again.
        panelMenu.rootFus.SetActive(false);
        panelMenu.btnBack.transform.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// 根据当前选择的menu相应的打开已经选择的menu菜单
    /// </summary>
    private void resetMenu()
    {
        // Both roots are enabled first so the per-menu toggles below act inside visible parents.
        // All heroes shows the count, gallery, fusion, chips and sort buttons; the gallery shows
        // back and sort; fragments hides everything, including the back button's parent again; the
        // sell branch shows sort, back, the sell root and the count.
        panelMenu.rootFus.SetActive(true);
        panelMenu.btnBack.transform.parent.gameObject.SetActive(true);
        if (currentMenuIndex == MENU_ALL)
        {
            NGUItools.ShowGameObject(panelMenu.LabelNum.gameObject, true);
            NGUItools.ShowGameObject(panelMenu.btnBack, false);
            NGUItools.ShowGameObject(panelMenu.btnGal, true);
            NGUItools.ShowGameObject(panelMenu.rootFus, true);
            NGUItools.ShowGameObject(panelMenu.btnChips, true);
            NGUItools.ShowGameObject(panelMenu.rootSell, false);
            NGUItools.ShowGameObject(panelMenu.btnSort, true);
            NGUItools.ShowGameObject(panelMenu.btnBack.transform.parent.gameObject, true);
        }
        else if (currentMenuIndex == MENU_GALLERY)
        {
            NGUItools.ShowGameObject(panelMenu.rootFus, false);
            NGUItools.ShowGameObject(panelMenu.btnBack, true);
            NGUItools.ShowGameObject(panelMenu.btnGal, false);
            NGUItools.ShowGameObject(panelMenu.rootSell, false);
            NGUItools.ShowGameObject(panelMenu.LabelNum.gameObject, false);
            NGUItools.ShowGameObject(panelMenu.btnSort, true);
            NGUItools.ShowGameObject(panelMenu.btnBack.transform.parent.gameObject, true);
        }
        else if (currentMenuIndex == MENU_HEROFRAGMENT)
        {
            NGUItools.ShowGameObject(panelMenu.rootFus, false);
            NGUItools.ShowGameObject(panelMenu.btnBack.transform.parent.gameObject, false);
            NGUItools.ShowGameObject(panelMenu.btnBack, false);
            NGUItools.ShowGameObject(panelMenu.btnGal, false);
            NGUItools.ShowGameObject(panelMenu.rootSell, false);
            NGUItools.ShowGameObject(panelMenu.LabelNum.gameObject, false);
            NGUItools.ShowGameObject(panelMenu.btnSort, false);
        }
        else
        {
            NGUItools.ShowGameObject(panelMenu.btnSort, true);
            NGUItools.ShowGameObject(panelMenu.rootFus, false);
            NGUItools.ShowGameObject(panelMenu.btnBack, true);
            NGUItools.ShowGameObject(panelMenu.btnGal, false);
            NGUItools.ShowGameObject(panelMenu.rootSell, true);
            NGUItools.ShowGameObject(panelMenu.LabelNum.gameObject, true);
            NGUItools.ShowGameObject(panelMenu.btnBack.transform.parent.gameObject, true);
        }
    }

    /// <summary>
    /// 根据玩家的排序方式 展开英雄列表
    /// </summary>
    protected void refreshHeroList()
    {
        // Only the first rebuild sorts the gamer's list: by TIME, then by HERO_TYPE, so the hero
        // type sort is the one applied last.
        if (isFirst)
        {
            //第一次进英雄列表时进行排序
            HeroHelper.SortHeroList(LocalCache.Gamer, HeroSortType.TIME, false);
            HeroHelper.SortHeroList(LocalCache.Gamer, HeroSortType.HERO_TYPE, false);
            isFirst = false;
        }
        // Needs window to be set, which onInstantiated does before any rebuild can run.
        RecycleList view = window.GetComponentInChildren<RecycleList>();
        // Both lists are recreated on every rebuild, so any sell selection is dropped; updateInfo
        // right after then shows a price of 0.
        listHeroBtn = new List<GameObject>();
        heroSellList = new List<HeroContainer>();
        updateInfo();
        resetMenu();
        if (currentMenuIndex == MENU_ALL)
        {
            // Takes every owned hero in the gamer list's current order; the all-hero regrouping
            // below runs on this list.
            HeroSortedList = HeroHelper.FindAll(LocalCache.Gamer.HeroList, f => true);

            view.setTransformFunction(transToGameobject);
        }
        else if (currentMenuIndex == MENU_GALLERY)
        {
            List<HeroContainer> heroWiki = new List<HeroContainer>();
            List<HeroSource> sourceList = (List<HeroSource>)SourceCache<HeroSource>.GetSourceList();
            List<HeroSource> allSourceList = new List<HeroSource>(sourceList);
            // The gallery lists one container for each hero source with a DexIndex above 0,
            // whether the gamer owns that hero or not.
            allSourceList = HeroHelper.FindAll(allSourceList, u => u.DexIndex > 0);
            foreach (HeroSource source in allSourceList)
            {
                if(source.DexIndex > -1)
                {
                    HeroContainer hc = HeroUtils.convertToHeroContainer(source.HeroID);
                    heroWiki.Add(hc);

                }
            }

            // onGalleryClick sets sortType to DEX_ID, so entering the gallery always takes this
            // branch until the sort popup picks another type.
            if (sortType == HeroSortType.DEX_ID)
            {
                HeroSortedList = HeroHelper.SortList(HeroSortType.DEX_ID, heroWiki, false);
            }
            else
            {
                HeroSortedList = HeroHelper.SortList(sortType, heroWiki, true);
            }
            view.setTransformFunction(transToGalleryGameobject);
        }
        else if (currentMenuIndex == MENU_HEROFRAGMENT)
        {
            // The fragment list is built in two passes. The first pass covers fragment items the
            // gamer holds. For each held item, it finds a non-fragment item source for the same
            // HeroID with an ItemID below 2000000, and looks in that source's ForgeReagentList for
            // this fragment. The reagent Number becomes FragmentTotal and the held amount becomes
            // FragmentCount. For example, holding 12 of a fragment whose recipe needs 30 gives
            // 12/30.
            List<HeroContainer> heroConList = new List<HeroContainer>();
            List<CYMEZO.Game.Item> itemList = null;
            itemList = LocalCache.Gamer.ItemList.FindAll(h => h.Data.Type == ItemType.HeroFragment);

            List<ItemSource> originItemSourceList = HeroHelper.FindAll(SourceCache<ItemSource>.GetSourceList().ToList()
                , h => h.Type == ItemType.HeroFragment);
            foreach (CYMEZO.Game.Item src in itemList)
            {
                if (src.Data.HeroID > 0)
                {
                    HeroContainer hc = HeroUtils.convertToHeroContainer(src.Data.HeroID);
                    hc.FragmentCount = src.Number;
                    List<ItemSource> sourceList = SourceCache<ItemSource>.GetSourceList().ToList();
                    ItemSource fromItemSource = sourceList.Find(it => (it.HeroID == src.Data.HeroID && it.Type != ItemType.HeroFragment) && it.ItemID < 2000000);
                    if (fromItemSource != null && fromItemSource.ForgeReagentList != null)
                    {
                        Reagent reagent = fromItemSource.ForgeReagentList.Find(it => it.ItemID == src.Data.ItemID);
                        if (reagent != null)
                        {
                            hc.FragmentTotal = reagent.Number;
                            heroConList.Add(hc);

                            // The fragment's source is removed from originItemSourceList once
                            // matched, so the second pass only adds fragments the gamer does not
                            // hold, which avoids listing a hero twice.
                            ItemSource fromOriginItem = originItemSourceList.Find(it => (it.ItemID == src.ItemID));
                            if (fromOriginItem != null)
                            {
                                originItemSourceList.Remove(fromOriginItem);
                            }
                        }
                        else
                        {
                            // When no recipe entry names this fragment, only an error is logged
                            // and the hero is left out of the list.
                            Debug.LogError(fromItemSource.ItemID + " reagent not exist");
                        }
                    }
                }
            }
            // Second pass: every remaining fragment source with a positive HeroID is added with
            // FragmentCount 0, using the same recipe lookup to get FragmentTotal.
            foreach (ItemSource src in originItemSourceList)
            {
                if (src.HeroID > 0)
                {
                    HeroContainer hc = HeroUtils.convertToHeroContainer(src.HeroID);
                    hc.FragmentCount = 0;
                    List<ItemSource> sourceList = SourceCache<ItemSource>.GetSourceList().ToList();
                    ItemSource fromItemSource = sourceList.Find(it => (it.HeroID == src.HeroID && it.Type != ItemType.HeroFragment) && it.ItemID < 2000000);
                    if (fromItemSource != null && fromItemSource.ForgeReagentList != null)
                    {
                        Reagent reagent = fromItemSource.ForgeReagentList.Find(it => it.ItemID == src.ItemID);
                        if (reagent != null)
                        {
                            hc.FragmentTotal = reagent.Number;
                            heroConList.Add(hc);
                        }
                        else
                        {
                            Debug.LogError(fromItemSource.ItemID + " reagent not exist");
                        }
                    }
                }
            }

            // Each entry is copied into a new container typed HERO_FRAGMENT with the same counts;
            // heroes whose DexIndex is 0 or below are dropped here.
            List<HeroContainer> list = new List<HeroContainer>();
            foreach (HeroContainer hc in heroConList)
            {
                HeroContainer hero = new HeroContainer(hc.Hero);
                hero.type = ContainerType.HERO_FRAGMENT;
                hero.FragmentCount = hc.FragmentCount;
                hero.FragmentTotal = hc.FragmentTotal;
                if (hc.Hero.Data.DexIndex > 0)
                {
                    list.Add(hero);
                }
            }
            //相加之后相互比较
            //可组合》芯片》英雄》芯片》优先相加


            //英雄芯片
            list.Sort(new SortComparator<HeroContainer, int>(q => q.FragmentCount, true));
            // After the sort by FragmentCount, the list is split into five buckets and joined in
            // this order: mergeable fragments (getCanMergeHeroChips returns 1), held normal
            // heroes, held other types, unheld normal heroes, then unheld other types.
            // List.FindAll keeps order, so each bucket stays in count order. An entry for which
            // getCanMergeHeroChips returns neither 0 nor 1 falls into no bucket and is dropped.
            List<HeroContainer> canMergeList = list.FindAll(h => ((ItemHelper.getCanMergeHeroChips(h) == 1))).ToList();                //普通英雄碎片可以合并
            List<HeroContainer> fragmentHeroList = list.FindAll(h => ((ItemHelper.getCanMergeHeroChips(h) == 0 && (int)h.Hero.Data.Type == (int)HeroType.Hero && h.FragmentCount > 0))).ToList();        //普通英雄碎片未达到合并数量
            //其他英雄芯片
            List<HeroContainer> fragmentOtherList = list.FindAll(h => ((ItemHelper.getCanMergeHeroChips(h) == 0 && (int)h.Hero.Data.Type != (int)HeroType.Hero && h.FragmentCount > 0))).ToList();        //特殊英雄碎片未达到合并数量
            //普通英雄未收集到
            List<HeroContainer> fragmentHeroNoList = list.FindAll(h => ((ItemHelper.getCanMergeHeroChips(h) == 0 && (int)h.Hero.Data.Type == (int)HeroType.Hero && (h.FragmentCount <= 0)))).ToList();        //普通英雄碎片未达到合并数量
            //其他碎片未收集到
            List<HeroContainer> fragmentOtherNoList = list.FindAll(h => ((ItemHelper.getCanMergeHeroChips(h) == 0 && (int)h.Hero.Data.Type != (int)HeroType.Hero && (h.FragmentCount <= 0)))).ToList();        //特殊英雄碎片未达到合并数量
            // The list is refilled from the buckets, so the concatenation order above is the order
            // shown.
            list.Clear();
            list.AddRange(canMergeList);
            list.AddRange(fragmentHeroList);
            list.AddRange(fragmentOtherList);
            list.AddRange(fragmentHeroNoList);
            list.AddRange(fragmentOtherNoList);
            HeroSortedList = list;
            view.setTransformFunction(transToChipsGameobject);
        }
        else
        {

            // The sell menu lists whatever HeroHelper.GetRestHeroList returns for the gamer.
            HeroSortedList = HeroHelper.GetRestHeroList(LocalCache.Gamer);
            view.setTransformFunction(transToSellGameobject);
        }
        // The all-hero list is regrouped by UniqueID into three groups. First come heroes in
        // formationList, re-sorted by TIME. Next come heroes that appear in any FormationGroup but
        // not in formationList. Last come all other heroes. The second and third groups keep their
        // order from HeroSortedList.
        if (currentMenuIndex == MENU_ALL)
        {
            if (formationList == null)
            {
                formationList = HeroHelper.GetHeroList(LocalCache.Gamer, 1);
            }
            List<HeroContainer> temp = new List<HeroContainer>();
            if (formationList.Count > 0)
            {
                //上阵英雄
                temp.AddRange(HeroSortedList.Where(h => (formationList.Find(f => f.Hero.UniqueID == h.Hero.UniqueID) != null)));
                temp = HeroHelper.SortList(HeroSortType.TIME, temp, false);
            }
            temp.AddRange(HeroSortedList.Where(h => ((formationList.Find(f => f.Hero.UniqueID == h.Hero.UniqueID) == null) && LocalCache.Gamer.FormationGroupList.Has(f => f.HeroList.Has(he=>he.HeroUniqueID == h.Hero.UniqueID)))));
            temp.AddRange(HeroSortedList.Where(h => ((formationList.Find(f => f.Hero.UniqueID == h.Hero.UniqueID) == null) && (!LocalCache.Gamer.FormationGroupList.Has(f => f.HeroList.Has(he => he.HeroUniqueID == h.Hero.UniqueID))))));
            HeroSortedList = temp;

        }
        // Tabs 1 to 3 keep only HeroType.Hero entries of the matching prime type, and TAB_MAT
        // keeps every non-Hero type. Any other non-zero tab value leaves the list unfiltered and
        // unpadded.
        if (currentTabIndex != TAB_ALL)
        {
            if (currentTabIndex == TAB_LI)
            {//力量英雄
                HeroSortedList = HeroHelper.FindAll(HeroSortedList, h => (h.Hero.Mob.PrimeType == PrimeType.Strength && h.Hero.Data.Type == HeroType.Hero));

            }
            else if (currentTabIndex == TAB_MING)
            {//敏捷英雄
                HeroSortedList = HeroHelper.FindAll(HeroSortedList, h => (h.Hero.Mob.PrimeType == PrimeType.Agility && h.Hero.Data.Type == HeroType.Hero));
            }
            else if (currentTabIndex == TAB_ZHI)
            {//智力英雄
                HeroSortedList = HeroHelper.FindAll(HeroSortedList, h => ((h.Hero.Mob.PrimeType == PrimeType.Intelligence) && (h.Hero.Data.Type == HeroType.Hero)));
            }
            else if (currentTabIndex == TAB_MAT)
            {//怪物
                HeroSortedList = HeroHelper.FindAll(HeroSortedList, h => ((h.Hero.Data.Type != HeroType.Hero)));
            }
        }
        else
        {
            if (currentMenuIndex == MENU_ALL)
            {
                //默认情况，空格子和加号需要自动添加
                int needMoveNum = 0;
                int needMakeUpNum = 0;

                // Worked cases with 50 slots: 37 heroes gives 13 EMPTY cells and a plus cell (51
                // entries). 50 heroes gives just the plus cell. 53 heroes is 3 over, so 5 - 3 % 5
                // = 2 NULL cells are added and the row is filled. An excess that is a multiple of
                // 5 adds 5 NULL cells.
                if (HeroSortedList.Count > LocalCache.Gamer.MaxHeroSlotNumber)
                {
                    //数量超过最大容设置缺少空格子 补齐5的整数倍
                    int DividedNum = HeroSortedList.Count - LocalCache.Gamer.MaxHeroSlotNumber;
                    if (DividedNum > 0)
                    {
                        needMakeUpNum = 5 - (DividedNum % 5);
                    }
                }
                else
                {
                    //数量不足最大设置要求,自动补足
                    needMoveNum = LocalCache.Gamer.MaxHeroSlotNumber - HeroSortedList.Count;
                }

                for (int i = 0; i < needMoveNum; i++)
                {
                    HeroContainer hctmp = new HeroContainer((Hero)null);
                    hctmp.gridStatus = GridStatus.EMPTY;
                    HeroSortedList.Add(hctmp);
                }

                for (int ii = 0; ii < needMakeUpNum; ii++)
                {
                    HeroContainer hctmp = new HeroContainer((Hero)null);
                    hctmp.gridStatus = GridStatus.NULL;
                    HeroSortedList.Add(hctmp);
                }

                // The ADDED cell always goes last; transToGameobject renders it as the plus button
                // that buys more slots.
                HeroContainer hc = new HeroContainer((Hero)null);
                hc.gridStatus = GridStatus.ADDED;
                HeroSortedList.Add(hc);
            }
        }
        // lastPos is set by updateList and cleared by showTab and OnSortDoneClick, so the scroll
        // position is restored only after a slot purchase.
        heroList = view;
        heroList.setContent(HeroSortedList);
        //地图过来要定位上次列表的位置
        if (lastPos != null)
        {
            heroList.SetPosition(lastPos);
        }
    }

    /// <summary>
    /// 返回游戏物体给英雄列表脚本添加显示  碎片模式
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="caches"></param>
    /// <param name="cacheIdx"></param>
    /// <returns></returns>
    protected virtual GameObject transToChipsGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // The RecycleList calls this for each entry; it always draws from cache queue 0 and
        // returns null when the entry is not a HeroContainer or the queue is empty. cacheIdx is
        // assigned first because an out parameter must be set on every return path.
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> queue = caches[0];
            if (queue.Count > 0)
            {
                GameObject container = queue.Dequeue();

                HeroContainer hc = (HeroContainer)obj;
                container.GetComponent<HeroHeadComponent>().setClickListener(onFragmentClick);
                container.GetComponent<HeroHeadComponent>().setLongPressListener(null);
                container.GetComponent<HeroHeadComponent>().setHero(hc);

                GuideLocator gLocator = container.GetComponent<GuideLocator>();
                if (gLocator == null)
                {
                    gLocator = container.AddComponent<GuideLocator>();
                }
                // Cells are recycled, so guide labels are cleared before this entry's labels are
                // added; "canMerge" marks a fragment whose count has reached its total.
                gLocator.guideLocations.Clear();
                if (hc.FragmentCount >= hc.FragmentTotal)
                {
                    container.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_CHIPSCANMERGE, Color.green);  //可合成
                    gLocator.guideLocations.Add("canMerge");
                }
                if (hc.FragmentCount <= 0)
                {
                    container.GetComponent<HeroHeadComponent>().setGrey(true);  //灰掉
                }
                else
                {
                    container.GetComponent<HeroHeadComponent>().setGrey(false);
                }

                // listHeroBtn gathers each cell once; the sell click handler searches it to find
                // the cell showing a given container.
                if (!listHeroBtn.Contains(container))
                {
                    listHeroBtn.Add(container);
                }

                return container;
            }
        }
        return null;
    }

    /// <summary>
    /// 返回游戏物体给英雄列表脚本添加显示  出售模式
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="caches"></param>
    /// <param name="cacheIdx"></param>
    /// <returns></returns>
    protected GameObject transToSellGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Sell-mode cells: a tap toggles the hero in the sale list, and a long press opens the
        // hero info through heroButtonClick.
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> queue = caches[0];
            if (queue.Count > 0)
            {
                GameObject container = queue.Dequeue();

                HeroContainer hc = (HeroContainer)obj;
                container.GetComponent<HeroHeadComponent>().setHero(hc);


                container.GetComponent<HeroHeadComponent>().setClickListener(heroSellButtonClick);
                container.GetComponent<HeroHeadComponent>().setLongPressListener(heroButtonClick);

                if (!listHeroBtn.Contains(container))
                {
                    listHeroBtn.Add(container);
                }

                // The selected mark is recomputed from heroSellList on every reuse, because a
                // recycled cell may last have shown a selected hero.
                if (heroSellList.Contains(hc))
                {
                    container.GetComponent<HeroHeadComponent>().setSelected(true);
                }
                else
                {
                    container.GetComponent<HeroHeadComponent>().setSelected(false);
                }

                if (sortType == HeroSortType.COUNTRY)
                {
                    container.GetComponent<HeroHeadComponent>().showNation(true);
                }

                GuideLocator gLocator = container.GetComponent<GuideLocator>();
                if (gLocator == null)
                {
                    gLocator = container.AddComponent<GuideLocator>();
                }
                gLocator.guideLocations.Clear();

                return container;
            }
        }
        return null;
    }
    /// <summary>
    /// 返回游戏物体给英雄列表脚本添加显示   图鉴模式
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="caches"></param>
    /// <param name="cacheIdx"></param>
    /// <returns></returns>
    protected virtual GameObject transToGalleryGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Gallery cells show the dex number in the level label, e.g. DexIndex 12 shows "No.12".
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> queue = caches[0];
            if (queue.Count > 0)
            {
                GameObject container = queue.Dequeue();
                HeroContainer hc = (HeroContainer)obj;
                container.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
                container.GetComponent<HeroHeadComponent>().setLongPressListener(heroButtonClick);
                container.GetComponent<HeroHeadComponent>().setHero(hc);
                container.GetComponent<HeroHeadComponent>().levelInfo.GetComponent<UILabel>().text = string.Format("No.{0}", hc.Hero.Data.DexIndex.ToString());
                // Heroes missing from the gamer's HeroWikiList are greyed out and their collider
                // is disabled, so tapping them does nothing.
                if (LocalCache.Gamer.HeroWikiList.Find(h => h.HeroID == hc.Hero.Data.HeroID) == null)
                {
                    container.GetComponent<HeroHeadComponent>().setGrey(true);
                    container.GetComponent<HeroHeadComponent>().collider.enabled = false;
                }
                else
                {
                    container.GetComponent<HeroHeadComponent>().setGrey(false);
                    container.GetComponent<HeroHeadComponent>().collider.enabled = true;
                }

                if (sortType == HeroSortType.COUNTRY)
                {
                    container.GetComponent<HeroHeadComponent>().showNation(true);
                }

                GuideLocator gLocator = container.GetComponent<GuideLocator>();
                if (gLocator == null)
                {
                    gLocator = container.AddComponent<GuideLocator>();
                }
                gLocator.guideLocations.Clear();

                if (!listHeroBtn.Contains(container))
                {
                    listHeroBtn.Add(container);
                }
                return container;
            }
        }
        return null;
    }
    /// <summary>
    /// 返回游戏物体给英雄列表脚本添加显示   全英雄模式
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="caches"></param>
    /// <param name="cacheIdx"></param>
    /// <returns></returns>
    protected override GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Handles the padding cells added by refreshHeroList as well as real heroes: ADDED becomes
        // the plus button, EMPTY an inert empty slot, NULL a hidden cell, and anything else a hero
        // cell.
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> queue = caches[0];
            if (queue.Count > 0)
            {
                GameObject container = queue.Dequeue();
                HeroContainer hc = (HeroContainer)obj;

                if (hc.gridStatus == GridStatus.ADDED)
                {
                    //创建英雄槽
                    PlustBtn = container;
                    container.GetComponent<HeroHeadComponent>().setPlus();
                    container.GetComponent<HeroHeadComponent>().setClickListener(onPlusClick);
                    container.GetComponent<HeroHeadComponent>().setLongPressListener(null);
                }
                else if (hc.gridStatus == GridStatus.EMPTY)
                {
                    container.GetComponent<HeroHeadComponent>().setEmpty();
                    container.GetComponent<HeroHeadComponent>().setClickListener(null);
                    container.GetComponent<HeroHeadComponent>().setLongPressListener(null);
                }
                else if (hc.gridStatus == GridStatus.NULL) //hide cell
                {
                    container.GetComponent<HeroHeadComponent>().SetNull();
                }
                else
                {
                    container.GetComponent<HeroHeadComponent>().setGrey(false);
                    container.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
                    container.GetComponent<HeroHeadComponent>().setLongPressListener(heroButtonClick);
                    container.GetComponent<HeroHeadComponent>().setHero(hc);

                    //显示横纵装备提示感叹号
                    bool isHintPoint = false;
                    bool localEquipHintPoint = false;
                    List<RankEquip> RankEquipList = hc.Hero.Data.RankEquipList.FindAll(u => u.Rank == hc.Hero.Rank);

                    List<Item> EquipedlistIndex = hc.Hero.EquipList;
                    foreach (RankEquip rankEquip in RankEquipList)
                    {
                        Item equpitem = EquipedlistIndex.Find(u => u.ItemID == rankEquip.ItemID);
                        if (null == equpitem)
                        {
                            Item newItem = ItemHelper.getItem(LocalCache.Gamer, rankEquip.ItemID);
                            if (newItem != null)
                            {
                                if(LocalCache.Gamer.Level >= newItem.Data.RequireLevel)
                                {
                                    isHintPoint = true;
                                    localEquipHintPoint = true;
                                    break;
                                }
                                
                            }
                            else
                            {
                                Item item = ItemHelper.createItem(rankEquip.ItemID);
                                if (item != null && item.Data != null && LocalCache.Gamer.Level >= item.Data.RequireLevel)
                                {
                                    bool result = ItemHelper.CheckForgeEquipment(item);
                                    if (result)
                                    {
                                        isHintPoint = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Groups are sorted with negative group numbers mapped to 100, so positive
                    // groups come first. Groups {-1, 3} sort as 3 then -1, and the label shows
                    // team 3. If the first group is not positive, the arena team text is shown.
                    // The hint mark appears only for heroes in some formation.
                    List<FormationGroup> formationGroups = LocalCache.Gamer.FormationGroupList.FindAll(f => f.HeroList.Has(he => he.HeroUniqueID == hc.Hero.UniqueID));
                    if (formationGroups.Count > 0)
                    {
                        //在阵型中,显示所有阵型
                        formationGroups.Sort(new SortComparator<FormationGroup, int>(q => q.Group < 0 ? 100 : q.Group));
                        if (formationGroups[0].Group > 0)
                        {
                            container.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_FORMATIONTEAM + formationGroups[0].Group, Color.green);
                        }
                        else
                        {
                            container.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_FORMATIONARENATEAM, Color.green);
                        }
                        if (isHintPoint)
                        {
                            container.GetComponent<HeroHeadComponent>().setHintPoint(true);
                        }
                    }
                    // Guide labels name the hero, add "canEquipt" when an owned equipment can be
                    // worn, and add "evolvable" when the hero is at its level cap and
                    // Calculator.checkHeroEvoMaterial passes.
                    GuideLocator gLocator = container.GetComponent<GuideLocator>();
                    if (gLocator == null)
                    {
                        gLocator = container.AddComponent<GuideLocator>();
                    }
                    gLocator.guideLocations.Clear();
                    gLocator.guideLocations.Add(hc.Hero.Data.Name); //holder name
                    if (localEquipHintPoint)
                    {
                        gLocator.guideLocations.Add("canEquipt");
                    }
                    //被holer的含有进化标志添加到guide,作用,如果被holer的有guide的数据存入，则优先引导，
                    if ((hc.Hero.Level >= hc.Hero.Data.NormalMaxLevel && hc.Hero.Data.NormalMaxLevel > 0) || (hc.Hero.Level >= hc.Hero.MaxLevel && hc.Hero.Data.NormalMaxLevel <= 0))
                    {
                        if (Calculator.checkHeroEvoMaterial(hc))
                        {
                            gLocator.guideLocations.Add("evolvable");
                        }
                    }
                }
                if (sortType == HeroSortType.COUNTRY)
                {
                    container.GetComponent<HeroHeadComponent>().showNation(true);
                }
                if (!listHeroBtn.Contains(container))
                {
                    listHeroBtn.Add(container);
                }

                return container;
            }
        }
        return null;
    }

    #region 处理和接受服务端内的相关数据

    /// <summary>
    /// 发送英雄出售确认信息
    /// </summary>
    /// <param name="arg"></param>
    private void onConfirmClick(object arg)
    {
        // Opens the sell confirmation popup with onSellDoneClick as its callback, the selected
        // containers and the total price; with nothing selected, only a tip is shown.
        if(heroSellList.Count > 0)
        {
            object[] arrs = new object[3];
            arrs[0] = new OnEvent(onSellDoneClick);
            arrs[1] = heroSellList;
            arrs[2] = heroPrice;
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopHeroSellControl", arrs, false,false);
        }
        else
        {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_NOHEROSELECTED);
        }
    }

    /// <summary>
    /// UniqueIDs are joined with ";", e.g. three heroes give "101;205;330". If any selected hero
    /// has StarLevel 3 or more, a message box must be confirmed first, with heroSellSend as its
    /// confirm handler and the joined string as its argument.
    /// </summary>
    protected void onSellDoneClick(object arg)
    {
        string uniqueIdSndList = string.Empty;
        int i = 0;
        foreach (var container in heroSellList)
        {
            if (i == 0)
            {
                uniqueIdSndList += container.Hero.UniqueID;
            }
            else
            {
                uniqueIdSndList += ";" + container.Hero.UniqueID;
            }
            ++i;
        }

        object[] tips = new object[1];
        tips[0] = uniqueIdSndList;

        HeroContainer starThreeHeroCon = heroSellList.Find(h => h.Hero.Data.StarLevel >= 3);
        if (starThreeHeroCon != null)
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_WANING_USERAREHERO
                        , TxtConstants.TXT_CONFIRM, string.Empty, heroSellSend, null, tips);
        }
        else
        {
            heroSellSend(tips);
        }

    }

    /// <summary>
    /// Binding happens before the request is sent so the HeroSell reply reaches this object. The
    /// statistic records heroPrice gained, with the balance given as current money minus heroPrice.
    /// </summary>
    protected void heroSellSend(object[] objs)
    {
        string uniqueIdSndList = (string)objs[0];
        
        COTK.ClientNotifier.Instance().Bind(this);
        WaitingManager.getInstance().StartConnecting();
        StatisticTools.GainVirtualCurrency("sellHero", heroPrice, GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.Money) - heroPrice, GameValueType.Money);
        COTK.Controllers.DataSender.SellHero(uniqueIdSndList);
    }
    #region 请求横纵录

    /// <summary>
    /// The info window gets the container, the background, null and a flag that is false only in
    /// the all-hero menu.
    /// </summary>
    protected override void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
    {
        List<object> param = new List<object>();
        param.Add(heroContainer);
        param.Add(menubg);
        param.Add(null);
        if (currentMenuIndex == MENU_ALL)
        {
            param.Add(false);
        }
        else
        {
            param.Add(true);
        }
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", param);
    }

    #endregion

    /// <summary>
    /// Binds so the HeroBuyCapacity notification reaches updateList; destoryList unbinds if no
    /// reply arrives.
    /// </summary>
    private void onPlusClick(object arg)
    {
        COTK.ClientNotifier.Instance().Bind(this);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().onBuyHeroRoomClick(arg);
    }

    /// <summary>
    /// Handles a slot purchase: plays the lock effect at the plus cell, keeps the scroll position,
    /// then rebuilds through onInstantiated. heroList must already be set by an earlier rebuild.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.HeroBuyCapacity)]
    public void updateList(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind(this);

        if (PlustBtn != null)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("FX/lock"));
            obj.transform.position = PlustBtn.transform.position;
        }

        lastPos = heroList.GetCurrentPosition();

        onInstantiated(window);
    }

    /// <summary>
    /// 英雄出售返回
    /// </summary>
    /// <param name="evt"></param>
    [COTK.Observer(COTK.NotifyType.HeroSell)]
    public void HeroSell(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind(this);

        WaitingManager.getInstance().StopConnecting();
        onInstantiated(window);
    }

    /// <summary>
    /// Ignores null arguments and containers whose hero data has a HeroID of 0 or less. A second
    /// tap removes a hero from the sale. When the sale already holds GlobalVar.MaxSellHeroNumber
    /// heroes, a new one is refused with a message. Every path that reaches the end updates the
    /// price.
    /// </summary>
    protected void heroSellButtonClick(object arg)
    {
        if (arg == null)
        {
            return;
        }
        HeroContainer heroContainer = (HeroContainer)arg;

        if (heroContainer.Hero.Data.HeroID <= 0)
        {
            return;
        }

        // The cell is matched by reference against the container it shows, so it is the same
        // container object that heroSellList holds.
        var obj = listHeroBtn.Find(h => h.GetComponent<HeroHeadComponent>().getHero() == heroContainer);

        //已在出售列表中
        if (heroSellList.Contains(heroContainer))
        {
            obj.GetComponent<HeroHeadComponent>().setSelected(false);
            heroSellList.Remove(heroContainer);
        }
        else if (heroSellList.Count >= GlobalVar.MaxSellHeroNumber)
        {
            string tips = string.Format(TxtConstants.TXT_SELLFULL, GlobalVar.MaxSellHeroNumber);
            MessageBoxManager mbox = MessageBoxManager.getInstance();
            mbox.Choose(TxtConstants.TXT_ATTENTION, tips, TxtConstants.TXT_YES, TxtConstants.TXT_NO
                , null, null, null, 1);
        }
        else
        {
            obj.GetComponent<HeroHeadComponent>().setSelected(true);
            heroSellList.Add(heroContainer);
        }

        updateInfo();
        return;
    }

    /// <summary>
    /// Recomputes the total from scratch each time, e.g. heroes priced 300 and 450 give 750, and
    /// shows it on the panel when one exists.
    /// </summary>
    protected void updateInfo()
    {
        int price = 0;

        foreach (HeroContainer container in heroSellList)
        {
            price += HeroHelper.GetSellPrice(container.Hero);
        }

        heroPrice = price;

        if (panelMenu != null)
        {
            panelMenu.setRes(heroPrice);
        }
    }

    protected void onFragmentClick(object arg)
    {
        HeroContainer hc = (HeroContainer)arg;
        // FragmentTotal must be above 0, because otherwise an entry with 0 held would pass the
        // count check and open the merge window; every other entry opens its source list.
        if (hc.FragmentCount >= hc.FragmentTotal && hc.FragmentTotal > 0)
            {
                List<object> param = new List<object>();
                param.Add(hc);
                param.Add(windowBG);
                param.Add(null);
                param.Add(false);
                param.Add(HeroListMode.FRAGMENTS);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFragmentMerge", param);
            }
            else
            {
                onViewSource(hc);
            }
    }

    protected void onFusionClick(object arg)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFusionMenuControl", windowBG);
    }

    /// <summary>
    /// 相应标签页点击时触发
    /// </summary>
    /// <param name="arg"></param>
    protected void onTabClick(object arg)
    {
        // The tab button passes its index as a string; clicking the tab already shown does
        // nothing.
        if (arg != null)
        {
            int tag = int.Parse((string)arg);

            if (tag == currentTabIndex)
            {
                return;
            }
            currentTabIndex = tag;
            showTab();
        }
    }

    /// <summary>
    /// 显示对应的英雄tab列表
    /// </summary>
    private void showTab()
    {
        // Clearing lastPos keeps the new list from jumping to an old scroll position. The gallery
        // queries the wiki from the server when the local wiki list is empty or on the first
        // gallery visit, and HeroWikiDone then rebuilds. Every other case rebuilds at once.
        panelMenu.showTab(currentTabIndex);
        lastPos = null;
        //特殊处理 图鉴模式
        if (currentMenuIndex == MENU_GALLERY)
        {
            if (LocalCache.Gamer.HeroWikiList.Count <= 0 || UIDataManager.getInstance().CheckIsFirstInGallery())
            {
                UIDataManager.getInstance().SetFirstInGallery(false);
                WaitingManager.getInstance().StartConnecting();
                COTK.ClientNotifier.Instance().Bind(this);
                DataSender.QueryHeroWikiList();
            }
            else
            {
                refreshHeroList();
            }
        }
        else
        {
            refreshHeroList();
        }

    }

    /// <summary>
    /// Reply to the wiki query sent by showTab: unbinds, stops waiting and rebuilds the gallery.
    /// </summary>
    [COTK.Observer(COTK.NotifyType.HeroWikiQuery)]
    public void HeroWikiDone(GameEvent evt)
    {
        COTK.ClientNotifier.Instance().Unbind(this);
        WaitingManager.getInstance().StopConnecting();
        refreshHeroList();
    }

    /// <summary>
    /// Like the other menu switches, this ignores a click on the active menu and resets the tab to
    /// TAB_ALL before showTab.
    /// </summary>
    protected void onHeroChipsClick(object arg)
    {
        if (currentMenuIndex == MENU_HEROFRAGMENT)
        {
            return;
        }

        currentMenuIndex = MENU_HEROFRAGMENT;

        currentTabIndex = TAB_ALL;

        showTab();
    }

    protected override void onInfoClick(object arg)
    {
        if (currentMenuIndex == MENU_ALL)
        {
            return;
        }

        currentMenuIndex = MENU_ALL;

        currentTabIndex = TAB_ALL;

        showTab();
    }

    protected override void onSellClick(object arg)
    {
        if (currentMenuIndex == MENU_SELL)
        {
            return;
        }

        // The gamer's list is re-sorted by level before the sell list is shown.
        currentMenuIndex = MENU_SELL;
        HeroHelper.SortHeroList(LocalCache.Gamer, HeroSortType.LEVEL, false);
        currentTabIndex = TAB_ALL;
        showTab();
    }

    protected override void onGalleryClick(object arg)
    {
        if (currentMenuIndex == MENU_GALLERY)
        {
            return;
        }

        currentMenuIndex = MENU_GALLERY;
        currentTabIndex = TAB_ALL;
        // The gallery starts in dex order; sortType stays DEX_ID after leaving the gallery until
        // the sort popup changes it.
        sortType = HeroSortType.DEX_ID;
        showTab();
    }

	protected override void OnSortClick(object arg)
	{
        // The popup receives an empty limit list, OnSortDoneClick as its callback and the list
        // mode matching the current menu.
        List<int> limits = new List<int>();

        List<object> sortArgs = new List<object>();
        sortArgs.Add(limits);
        sortArgs.Add((OnEvent)OnSortDoneClick);
        if(currentMenuIndex == MENU_GALLERY)
        {
            sortArgs.Add((int)(HeroListMode.GALLERY));
        }
        else if (currentMenuIndex == MENU_SELL)
        {
            sortArgs.Add((int)(HeroListMode.SELL));
        }
        else
        {
            sortArgs.Add((int)(HeroListMode.NORMAL));
        }

        HeroSortMgr = (PopHeroSortManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/heroSortMenuControl", sortArgs, false, false);
	}

	protected override void OnSortDoneClick(object arg)
	{
        // The popup's string argument is parsed as the numeric value of a HeroSortType. It needs a
        // list from an earlier rebuild.
        if (HeroSortedList != null && arg != null)
        {
            int tag = int.Parse((string)arg);

            sortType = (HeroSortType)tag;

            // The gallery keeps the gamer's list untouched, since its branch in refreshHeroList
            // sorts by sortType itself; other menus re-sort the gamer's HeroList.
            if (currentMenuIndex == MENU_GALLERY)
            {
            }
            else
            {
                HeroHelper.SortHeroList(LocalCache.Gamer, sortType, true);              
            }

            string tips = "";
            // Logs every hero's star level separated by spaces, in the order just sorted.
            foreach (HeroContainer hc in LocalCache.Gamer.HeroList)
            {
                tips += hc.Hero.Data.StarLevel + " ";
            }
            Debug.Log(tips);

            //保证列表状态不出现位置不恢复的情况
            lastPos = null;

            refreshHeroList();
        }
	}

    private void onListSet(object arg)
    {
        if (arg == null)
        {
            return;
        }
        // The popup passes the chosen row as a string index into fromList, which onViewSource
        // filled for the same hero.
        int idx = int.Parse((string)arg);

        if (heroChipsCon != null)
        {
            HeroHelper.GotoCampaignByCampaignSource(fromList[idx], windowBG);
        }
    }

    /// <summary>
    /// Close callback for the source popup; it does nothing.
    /// </summary>
    private void onListClose(object arg)
    {
    }

    private void onViewSource(object arg)
    {
        if (arg != null)
        {
            // Stores the hero and its source list so onListSet can map a chosen row back to a
            // campaign source.
            heroChipsCon = (HeroContainer)arg;
            fromList = HeroHelper.GetHeroFragementFromStringList(heroChipsCon.Hero.HeroID);
            List<object> list_args = new List<object>();
            list_args.Add(new OnEvent(onListSet));
            list_args.Add(new OnEvent(onListClose));
            list_args.Add(fromList);
            list_args.Add(heroChipsCon);
            list_args.Add(false);
            MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainHeroFromListControl", list_args, false, false);
        }
    }
    #endregion
}
