/*
 * Runs the player's item bag screen. It opens a full-screen background, then a list prefab and a
 * panel prefab, and fills a recycling list with the player's items or a catalogue of equipment,
 * filtered by a top menu and a sub-tab. Opening is chained: open binds to notifications, openList
 * opens or reuses the background, and onBgInstantiated hides the main bars and schedules openMain.
 * Once both the list and the panel exist, refresh replays the current menu, and the menu handler
 * calls onItemClick("0"), which runs refreshList. Clicking an item row opens a sell/use or merge
 * popup, and a server ItemListUpdate notification refreshes the list again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ui;
using DrasaNia.Framework;
using COTK;
using COTK.Utils;
using utils;
using CYMEZO.Game;
using model;
using COTK.Controllers;
using CYMEZO.UIData;
using model.hero;

public class EquipItemListManager : NUIManager {

    int currentIndex = -1;

    protected const string PANEL_PREFAB = "UIEquipListPanel";
    /// <summary>
    /// Passed together to openUI in openMain; the callbacks array is given in the same order, so
    /// onInstantiated handles the list and onPanelInstantiated handles the panel.
    /// </summary>
    protected const string UI_PREFAB = "equipList";
    //用来做背景的通用控件
    protected const string BG_PREFAB = "UIFullBG";

    //处理菜单Item被点击前的状态
    private const int MENU_ALL = 0;      //全部
    /// <summary>
    /// Menu ids arrive as strings from the panel and from refresh and are parsed in onMenuClick;
    /// any id outside 0 to 5 takes the default branch and lands back on the all-items view.
    /// </summary>
    private const int MENU_EQUIP = 1;    //装备
    private const int MENU_SCROLL = 2;   //卷轴
    private const int MENU_ITEMCHIPS = 3;   //装备碎片
    private const int MENU_ITEMCONSUMER = 4;    //道具
    private const int MENU_GALLERY = 5; //图鉴

    //菜单Handle
    protected EquipItemList menu;
    /// <summary>
    /// Dereferenced by refresh (through onMenuClick) and by the menu handlers, so no refresh may
    /// run before onPanelInstantiated has set it.
    /// </summary>
    protected UIEquipListPanel panelMenu;
    //装备列表Handle
    protected RecycleList equipList;

    protected GameObject window;
    protected GameObject windowPanel;
    /// <summary>
    /// Either opened here from BG_PREFAB or handed in by the caller of open; in the second case
    /// isHasBG is set and destoryList leaves it open.
    /// </summary>
    protected GameObject windowBG;
    //背包中的装备按钮列表
    protected List<GameObject> listEquipBtn;

    /// <summary>
    /// Each holds the most recently created popup of its kind, overwritten on every click;
    /// reopenList reopens them and closeMenu or destoryList closes them.
    /// </summary>
    protected PopEquipSellManager EquipSellMgr;
    protected PopEquipMergeManager popEquipMergeMgr;
    protected PopEquipClassManager EquipClassMgr;

    //当前分类Idx
    private int classIndex = 0;
    /// <summary>
    /// Set only for the span of refresh, so that a menu handler rebuilds the list even when its
    /// menu is already current; a normal repeat click on the current menu does nothing.
    /// </summary>
    private bool needRefresh = false;
    /// <summary>
    /// Decides which branch refreshList takes and which transform function fills the rows.
    /// </summary>
    private int currentMenu = MENU_ALL; //当前选中的菜单分类

    /// <summary>
    /// Empty hook passed as the completion callback to every openUI call here.
    /// </summary>
    protected virtual void onOpenCompleted(GameObject go) {

    }

    protected virtual void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            // Fixed local offset for the list window; the panel window gets no offset here.
            this.window.transform.localPosition = new Vector3(-25f, -55f, 0);
            menu = this.window.GetComponent<EquipItemList>();
            RecycleList equipList = window.GetComponentInChildren<RecycleList>();
            // Created before any refresh because every transform function adds rows to it and
            // closeMenu and onEquipClassSelected walk it.
            listEquipBtn = new List<GameObject>();
            this.equipList = equipList;
            // The list comes before its panel (openMain's order), and the list's first refresh needs the panel.
            if (panelMenu != null) refresh();
        }
    }
     
    protected virtual void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;
        if (windowPanel != null)
        {
            panelMenu = windowPanel.GetComponent<UIEquipListPanel>();
            // Every panel event routes back here: the class button opens the class popup, the
            // close button closes this manager, a tab click runs onItemClick, and the other
            // buttons switch the top menu.
            panelMenu.registerClassClick(equipClassClick);
            panelMenu.registerCloseClick(close);
            panelMenu.registerItemClick(onItemClick);
            panelMenu.registerGalleryClick(onGalleryClick);
            panelMenu.registerBackClick(onBackClick);
            panelMenu.registerItemChipsClick(onItemChipsClick);
            panelMenu.registerItemConsumerClick(onItemConsumerClick);
            panelMenu.registerMenuClick(onMenuClick);
            // Mirrors the check in onInstantiated, so whichever of the two windows arrives second
            // triggers the first fill, and only once.
            if (equipList != null) refresh();
        }

    }
    
    protected void onBgInstantiated(GameObject windowBG) {
        this.windowBG = windowBG;
        if (this.windowBG != null) {            
            UIFullBGMenu bgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
            UIRefrence uiRef = this.windowBG.GetComponent<UIRefrence>();

             // Camera pause and hidden bars are undone in destoryList; reopenList calls this
             // method again, so they are reapplied on each reopen.
             model.GameManager.getInstance().pauseMainCamera();
             CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
             CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
              // Schedules openMain through Unity's Invoke instead of calling it inline, so the
              // list and panel open after the background callback has returned.
              this.Invoke("openMain", 0.0f);
        }            
    }

    protected virtual void openList(object arg)
    {
        GameObject window = null;
        // The argument must be null or a GameObject; anything else makes the cast throw
        // InvalidCastException.
        if (arg != null) {
            window = (GameObject)arg;
        }

        this.windowBG = window;
        if (this.windowBG == null)
        {
            ui.UIManager.getInstance().openUI(new String[] { BG_PREFAB },
                       onOpenCompleted, new OnInstantiateOver[] { onBgInstantiated }, this.anchor,
                      true);
        }
        else {
            // Marks the background as belonging to the caller, and reopenList then runs the same
            // path as a freshly opened background.
            this.isHasBG = true;
            reopenList(this.windowBG);
        }
    }

    private void openMain()
    {
        ui.UIManager.getInstance().openUI(new String[] { UI_PREFAB, PANEL_PREFAB },
                  onOpenCompleted, new OnInstantiateOver[] { onInstantiated,onPanelInstantiated }, this.anchor,
                 true);
    }

    public override void open(object arg)
    {
        // Binding lets ItemSellFinish receive ItemListUpdate events; destory unbinds.
        ClientNotifier.Instance().Bind(this);
        openList(arg);
    }

    protected virtual void reopenList(object arg) {
        // With a background, onBgInstantiated opens the list and panel again through openMain; the
        // refresh here runs at once against the panel and list already held.
        if (this.windowBG != null)
        {
            onBgInstantiated(this.windowBG);
            refresh();
            if (this.popEquipMergeMgr != null) {
                popEquipMergeMgr.reopen(null);
            }
            if (this.EquipSellMgr != null) {
                EquipSellMgr.reopen(null);
            }
            if (this.EquipClassMgr != null) {
                EquipClassMgr.reopen(null);
            }
        }
        else {
            // Without a background it falls back to a full open, which binds to the notifier
            // again.
            this.open(null);
        } 
    }

    public override void reopen(object arg)
    {
        this.reopenList(arg);
    }

    protected virtual void destoryList(object arg)
    {
        // Runs first so row listeners are cleared and popups closed before this object is
        // destroyed.
        closeMenu();
        if (popEquipMergeMgr != null)
        {
            popEquipMergeMgr.close(null);
        }
        // Only a background opened by this manager is closed; a background passed in by the caller
        // stays.
        if (!isHasBG && windowBG != null) {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.close();
        }
        // Undoes the camera pause and bar hiding from onBgInstantiated.
        model.GameManager.getInstance().restoreMainCamera();

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        if (this.gameObject != null)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public override void destory(object arg)
    {
        ClientNotifier.Instance().Unbind(this);
        destoryList(arg);
    }

    public override void hide(object arg)
    {
        // Clears rows and closes the panel and popups, but only hides the merge popup, and leaves
        // the camera and main bars as they are.
        closeMenu();
        if (popEquipMergeMgr != null) {
            popEquipMergeMgr.hide(null);
        }
    }

    //转换列表中的显示数据到实际要显示的gameobject
    protected virtual GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Row factory for RecycleList: it takes one pooled object from caches[0] and returns null
        // when obj is not an Item or the pool is empty. Fragments get the chips handler, Reagent
        // and Token items the consumer handler, and all others the equip handler.
        cacheIdx = 0;
        if (obj is Item)
        {
            cacheIdx = 0;
            Queue<GameObject> queueCache = caches[0];
            if (queueCache.Count > 0)
            {
                GameObject go = queueCache.Dequeue();
                Item equipItem = (Item)obj; 
                if (ItemHelper.IsEquipFragment(equipItem.Data))
                {
                    go.GetComponent<EquipItemComponent>().setClickListener(equipButtonChipsClick); //注册componnet点击响应
                }
                else if (equipItem.Data.Type == ItemType.Reagent || equipItem.Data.Type == ItemType.Token)
                {
                    go.GetComponent<EquipItemComponent>().setClickListener(equipButtonConsumerClick); //注册componnet点击响应 
                }
                else {
                    go.GetComponent<EquipItemComponent>().setClickListener(equipButtonClick); //注册componnet点击响应 
                }
                go.GetComponent<EquipItemComponent>().setEquipItem(equipItem, (int)(0));
                // Default count label such as "x3"; for fragments it is overwritten just below.
                go.GetComponent<EquipItemComponent>().setLabel("x" + equipItem.Number, Color.white);

                if (ItemHelper.IsEquipFragment(equipItem.Data))
                {
                    // Scans every ItemSource for the first whose forge recipe lists this item id,
                    // and takes the required count from that recipe entry. Example: 7 held, recipe
                    // needs 10 → "7/10", no hint; 12 held → "12/10" plus the green merge text; no
                    // recipe found → "7/0" and no hint.
                    ItemSource source = SourceCache<ItemSource>.GetSourceList().ToList()
                        .Find(it => it.ForgeReagentList.Find(re => re.ItemID == equipItem.ItemID) != null);
                    int NumRequired = 0;
                    if (source != null) {
                        Reagent reagentItem = source.ForgeReagentList.Find(r=>r.ItemID==equipItem.ItemID);
                        if (reagentItem != null) {
                            NumRequired = reagentItem.Number;
                        }
                    }                    
                    go.GetComponent<EquipItemComponent>().setLabel(equipItem.Number + "/" + NumRequired, Color.white);
                    if (NumRequired > 0 && equipItem.Number >= NumRequired)
                    {
                        go.GetComponent<EquipItemComponent>().setDescLabel(TxtConstants.TXT_CHIPSCANMERGE, Color.green);   
                    }
                }

                // Pooled objects come back on later passes, so Contains keeps each object in the
                // list once; the list is what gets wiped when rows are cleared.
                if (!listEquipBtn.Contains(go))
                {
                    listEquipBtn.Add(go);
                }

                return go;
            }
        }

        return null;
    }

    //转换列表中图鉴的显示数据到实际要显示的gameobject
    protected virtual GameObject transToGameobjectGallery(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Catalogue rows show no count label, and a click opens the merge popup instead of the
        // sell popup.
        cacheIdx = 0;
        if (obj is Item)
        {
            cacheIdx = 0;
            Queue<GameObject> queueCache = caches[0];
            if (queueCache.Count > 0)
            {
                GameObject go = queueCache.Dequeue();
                Item item = (Item)obj;    
                go.GetComponent<EquipItemComponent>().setClickListener(equipButtonGalleryClick); //注册componnet点击响应
                go.GetComponent<EquipItemComponent>().setEquipItem(item, (int)(0));
                go.GetComponent<EquipItemComponent>().setLabel(string.Empty, Color.white);
    
                if (!listEquipBtn.Contains(go))
                {
                    listEquipBtn.Add(go);
                }

                return go;
            }
        }

        return null;
    }

    //转换列表中的显示数据到实际要显示的gameobject
    protected virtual GameObject transToGameobjectItemChips(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Same pooled-row logic as the fragment branch of transToGameobject, but every row gets
        // the chips handler and the "held/required" label.
        cacheIdx = 0;
        if (obj is Item)
        {
            cacheIdx = 0;
            Queue<GameObject> queueCache = caches[0];
            if (queueCache.Count > 0)
            {
                GameObject go = queueCache.Dequeue();
                Item equipItem = (Item)obj;                
                go.GetComponent<EquipItemComponent>().setClickListener(equipButtonChipsClick); //注册componnet点击响应
                go.GetComponent<EquipItemComponent>().setEquipItem(equipItem, (int)(0));
                ItemSource source = SourceCache<ItemSource>.GetSourceList().ToList()
                     .Find(it => it.ForgeReagentList.Find(re => re.ItemID == equipItem.ItemID) != null);
                int NumRequired = 0;
                if (source != null)
                {
                    Reagent reagentItem = source.ForgeReagentList.Find(r => r.ItemID == equipItem.ItemID);
                    if (reagentItem != null)
                    {
                        NumRequired = reagentItem.Number;
                    }
                }
                go.GetComponent<EquipItemComponent>().setLabel(equipItem.Number + "/" + NumRequired, Color.white);
                if (NumRequired > 0 && equipItem.Number >= NumRequired)
                {
                    go.GetComponent<EquipItemComponent>().setDescLabel(TxtConstants.TXT_CHIPSCANMERGE, Color.green);
                }    
                if (!listEquipBtn.Contains(go))
                {
                    listEquipBtn.Add(go);
                }

                return go;
            }
        }

        return null;
    }

    //转换列表中的显示数据到实际要显示的gameobject（道具）
    protected virtual GameObject transToGameobjectItemConsumer(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        // Explicitly turns off the grey look that a recycled row may carry from another view, then
        // shows the "x" count.
        cacheIdx = 0;
        if (obj is Item)
        {
            cacheIdx = 0;
            Queue<GameObject> queueCache = caches[0];
            if (queueCache.Count > 0)
            {
                GameObject go = queueCache.Dequeue();
                Item equipItem = (Item)obj;
                go.GetComponent<EquipItemComponent>().setEquipItem(equipItem, (int)(0));
                go.GetComponent<EquipItemComponent>().setClickListener(equipButtonConsumerClick); //注册componnet点击响应                 
                go.GetComponent<EquipItemComponent>().setGrey(false);
                go.GetComponent<EquipItemComponent>().setLabel("x" + equipItem.Number, Color.white);
                
                if (!listEquipBtn.Contains(go))
                {
                    listEquipBtn.Add(go);
                }

                return go;
            }
        }

        return null;
    }

    /// <summary>
    /// Replays the current menu through onMenuClick. Example: currentMenu 2 → onMenuClick("2") →
    /// onItemScrollClick passes its guard because needRefresh is true → onItemClick("0") →
    /// refreshList. The sub-tab therefore returns to 0 on every refresh.
    /// </summary>
    protected void refresh() {
        needRefresh = true;
        onMenuClick(currentMenu + "");
        needRefresh = false;
    }

    protected virtual void equipButtonClick(object arg)
    {
        // The argument is the Item of the clicked row; cleared rows or item ids of zero or less
        // are ignored.
        if (arg == null)
        {
            return;
        }

        Item equip = (Item)arg;
        if (equip.ItemID <= 0)
        {
            return;
        }

        // The popup reads its arguments by position: item, sell confirm, hero check, get-item, use
        // confirm.
        List<object> args = new List<object>();
        args.Add(equip);
        args.Add(new OnEvent(onEquipSellConfirm));
        args.Add(new OnEvent(onHeroCheckClick));
        args.Add(new OnEvent(onGetItemClick));
        args.Add(new OnEvent(onUseItemConfirm));
        EquipSellMgr = (PopEquipSellManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipSellMenuControl", args, false,false);
    }

    //图鉴点击事件
    protected virtual void equipButtonGalleryClick(object arg)
    {
        // Same null and id checks as equipButtonClick.
        if (arg == null)
        {
            return;
        }

        Item equip = (Item)arg;
        if (equip.ItemID <= 0)
        {
            return;
        }

        // Positional arguments for the merge popup: the item, two empty slots, the number 4, then
        // the get-item handler.
        List<object> args = new List<object>();
        args.Add(equip);
        args.Add(null);
        args.Add(null);
        args.Add(4);
        args.Add( new OnEvent(onGetItemClick));  
        this.popEquipMergeMgr = (PopEquipMergeManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipMergeMenuControl", args, false, false);
    }

    /// <summary>
    /// Fragment rows open the same sell/use popup with the same handler order as equipment rows.
    /// </summary>
    protected virtual void equipButtonChipsClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        Item equip = (Item)arg;
        if (equip.ItemID <= 0)
        {
            return;
        }

        List<object> args = new List<object>();
        args.Add(equip);
        args.Add( new OnEvent(onEquipSellConfirm));
        args.Add(new OnEvent(onHeroCheckClick));
        args.Add(new OnEvent(onGetItemClick));
        args.Add(new OnEvent(onUseItemConfirm));
        EquipSellMgr = (PopEquipSellManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipSellMenuControl", args, false, false);
    }

    /// <summary>
    /// Reagent and Token rows also open the sell/use popup with the same argument layout.
    /// </summary>
    protected virtual void equipButtonConsumerClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        Item consumer = (Item)arg;
        if (consumer.ItemID <= 0)
        {
            return;
        }

        List<object> args = new List<object>();
        args.Add(consumer);
        args.Add(new OnEvent(onEquipSellConfirm));
        args.Add(new OnEvent(onHeroCheckClick));
        args.Add(new OnEvent(onGetItemClick));
        args.Add(new OnEvent(onUseItemConfirm));
         EquipSellMgr = (PopEquipSellManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipSellMenuControl", args, false,false);
    }

    /// <summary>
    /// The popup passes a list whose first entry is the Item and whose second is the count.
    /// </summary>
    private void onUseItemConfirm(object arg)
    {
        if (arg != null)
        {
            List<object> args = (List<object>)arg;
            Item item = (Item)args[0];
            int n = (int)args[1];
            Item coupon = ItemHelper.getCapacityCoupon(LocalCache.Gamer);
            // For the capacity coupon, the room check gets five times the count, for example 3
            // coupons → checkCanBuyHeroRoom(15); if that returns false, nothing is sent.
            if (coupon != null && item.ItemID == coupon.ItemID && !UIDataManager.getInstance().getMainMenu().checkCanBuyHeroRoom(n * 5))
            {
                return;
            }
            // The waiting indicator is stopped in ItemSellFinish when the server's ItemListUpdate
            // comes back.
            WaitingManager.getInstance().StartConnecting();
            DataSender.UseItem(item, n, string.Empty);
        }
    }
    
    //装备背包中装备点击关联的获取装备事件
    private void onGetItemClick(object arg)
    {
        // The background is passed along so the campaign screen can work with it.
        HeroHelper.GotoCampaignFromEquipFromList(arg, this.windowBG);
    }

    //装备分类菜单点击响应
    protected void equipClassClick(object arg) {
        // The selected class returns as a string through onEquipClassSelected.
        EquipClassMgr = (PopEquipClassManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipClassMenuControl", new OnEvent(onEquipClassSelected), false, false);
    }

    //武将检查点击响应
    private void onHeroCheckClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        
        // The argument must be a HeroContainer; a hero id of zero or less is ignored.
        model.hero.HeroContainer heroC = (model.hero.HeroContainer)arg;
        if (heroC.Hero.Data.HeroID <= 0)
        {
            return;
        }

        List<object> args = new List<object>();
        args.Add(heroC);
        args.Add(this.windowBG);
        args.Add(null);
        args.Add(false);
        // Hero info is pushed as a full window with this screen's background.
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", args);
    }

    //选定某一分类，刷新列表显示某一类别的装备
    private void onEquipClassSelected(object arg) {
        if(arg != null){
            String btnName = (String)arg;
            // The class id must be numeric or Int32.Parse throws; refreshList only reads
            // classIndex in the catalogue branch.
            classIndex = Int32.Parse(btnName);
            // Unhooks and empties every row before the rebuild, so old rows hold no item and no
            // listener.
            foreach (GameObject go in this.listEquipBtn)
            {
                go.GetComponent<EquipItemComponent>().setClickListener(null);
                go.GetComponent<EquipItemComponent>().setEquipItem(null, 0);             
            }
            listEquipBtn.Clear();
            refreshList();
        }
    }

    /// <summary>
    /// Same list layout as use: the item, then the count to sell; the list refreshes when
    /// ItemListUpdate arrives.
    /// </summary>
    private void onEquipSellConfirm(object arg)
    {
        if (arg != null)
        {
            List<object> args = (List<object>)arg;
            Item item = (Item)args[0];
            int n = (int)args[1];
            WaitingManager.getInstance().StartConnecting();
            DataSender.SellItem(item, n);
        }
    }

    private void onItemClick(object arg)
    {
        if (arg == null) {
            return;
        }
        string button = (string)arg;
        // Tab id from the panel or "0" from the menu handlers; it sets the catalogue slot filter,
        // so every menu switch resets it to 0.
        int index = Int32.Parse(button);
        panelMenu.switchTab(index);
        this.classIndex = index;
        currentIndex = index;
        refreshList();
    }

    //刷新整个装备列表
    private void refreshList()
    {
        // Each branch sets the row factory before setContent, so rows are built by the function
        // that matches the menu. Toggling the list object off and on runs its components'
        // OnDisable and OnEnable before the new content arrives.
        if (currentMenu == MENU_GALLERY)
        {
            this.equipList.setTransformFunction(transToGameobjectGallery);
            List<Item> chipsItem = new List<Item>();
            List<ItemSource> chipsSource;
            // Tab 0 or anything above 6 shows every equipment slot; 1 to 6 must equal the slot
            // type's integer value.
            if (this.classIndex == 0 || this.classIndex > 6)
            {
                // Shows equipment up to 9 levels above the player, for example level 20 lists
                // items with a required level up to 29; fragments are excluded.
                chipsSource = ((List<ItemSource>)SourceCache < ItemSource >.GetSourceList()).FindAll(it => it.IsEquip && it.RequireLevel < LocalCache.Gamer.Level + 10 && !ItemHelper.IsEquipFragment(it));
            }
            else
            {
                chipsSource = ((List<ItemSource>)SourceCache < ItemSource >.GetSourceList()).FindAll(it => it.IsEquip && it.RequireLevel < LocalCache.Gamer.Level + 10 && ((int)it.SlotType == this.classIndex) && !ItemHelper.IsEquipFragment(it));
            }

            foreach (ItemSource source in chipsSource)
            {
                // Catalogue rows are new items of count 1, not the player's own items.
                Item item = ItemHelper.createItem(source.ItemID, 1);
                chipsItem.Add(item);
            }
            chipsItem.Sort(new SortComparator<Item, int>(i => i.ItemID, false));
            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true); 
            this.equipList.setContent<Item>(chipsItem);
        }  
        else if (currentMenu == MENU_ITEMCHIPS)
        {
            this.equipList.setTransformFunction(transToGameobjectItemChips);
            List<Item> list = null;
            list = LocalCache.Gamer.ItemList.FindAll(h => ItemHelper.IsEquipFragment(h.Data));
            list.Sort(new SortComparator<Item, int>(q => q.Number, true));
            //装备碎片且数量达到
            List<Item> canMerge = list.FindAll(h=>ItemHelper.getCanMergeChips(h)==1).ToList();
            //装备碎片且数量未达到
            List<Item> waitMerge = list.FindAll(h => ItemHelper.getCanMergeChips(h) == 0).ToList();
            // Rebuilt as items that can merge first, then the others; an item whose
            // getCanMergeChips result is neither 1 nor 0 is left out of the list.
            list.Clear(); 
            list.AddRange(canMerge);
            list.AddRange(waitMerge);         

            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true);
            this.equipList.setContent<Item>(list);
        }
        else if (currentMenu == MENU_ITEMCONSUMER)
        {
            this.equipList.setTransformFunction(transToGameobjectItemConsumer);
            List<Item> list = null;
            // Only Reagent and Token items, in the bag's own order with no sorting.
            list = LocalCache.Gamer.ItemList.FindAll(h => h.Data.Type == ItemType.Reagent || h.Data.Type == ItemType.Token);
          
            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true);
            this.equipList.setContent<Item>(list);
        }          
        else if (currentMenu == MENU_EQUIP)
        {
            this.equipList.setTransformFunction(transToGameobject);
            List<Item> list = null;
            list = LocalCache.Gamer.ItemList.FindAll(h => h.Data.IsEquip && !ItemHelper.IsEquipFragment(h.Data));
            // FindAll returns a new list, so reversing it leaves the player's cached list
            // untouched.
            list.Reverse();
            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true);
            this.equipList.setContent<Item>(list);
        }
        else if (currentMenu == MENU_SCROLL)
        {
            this.equipList.setTransformFunction(transToGameobject);
            List<Item> list = null;
            list = LocalCache.Gamer.ItemList.FindAll(h => h.Data.Type == ItemType.Scroll); 
            list.Reverse();
            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true);
            this.equipList.setContent<Item>(list);
        }
        else
        {
            this.equipList.setTransformFunction(transToGameobject);
            List<Item> list = null;
            // All-items view: equipment, scrolls, fragments, reagents and tokens together.
            list = LocalCache.Gamer.ItemList.FindAll(h => (h.Data.IsEquip || h.Data.Type == ItemType.Scroll || ItemHelper.IsEquipFragment(h.Data) || h.Data.Type == ItemType.Reagent || h.Data.Type == ItemType.Token));
            list.Reverse();
            // Only items for which getCanMergeChips returns 1 or 0 stay, those returning 1 first,
            // so this view depends on what that helper returns for every kind of item.
            List<Item> canMerge = list.FindAll(h => ItemHelper.getCanMergeChips(h) == 1).ToList(); //装备碎片且数量达到
            List<Item> waitMerge = list.FindAll(h => ItemHelper.getCanMergeChips(h) == 0).ToList(); //装备碎片且数量未达到
            list.Clear();
            list.AddRange(canMerge);
            list.AddRange(waitMerge);                    
            this.equipList.gameObject.SetActive(false);
            this.equipList.gameObject.SetActive(true);
            this.equipList.setContent<Item>(list);
        }
    }

    private void onBackClick(object arg) {
        // Goes through onMenuClick so the panel's top tab is switched as well.
        onMenuClick(MENU_ALL + "");
    }

    private void onBackToAll(object arg) {
        // Returns the panel to its default layout: item button hidden, gallery button and top tab
        // menu shown, slot tab buttons hidden.
        if (currentMenu == MENU_ALL && !needRefresh)
        {
            return;
        }
        NGUItools.ShowGameObject(panelMenu.buttonItem, false, 0);
        NGUItools.ShowGameObject(panelMenu.buttonGallery, true, 0);
        NGUItools.ShowGameObject(panelMenu.rootTabMenu, true, 0);
        NGUItools.ShowGameObject(panelMenu.rootTabButton, false, 0);       
        currentMenu = MENU_ALL;
        onItemClick(0 + "");
    }

    private void onGalleryClick(object arg)
    {
        if (currentMenu == MENU_GALLERY && !needRefresh)
        {
            return;
        }
        currentMenu = MENU_GALLERY;

        // The catalogue shows the opposite layout: item button and slot tabs visible, gallery
        // button and top tabs hidden.
        NGUItools.ShowGameObject(panelMenu.buttonItem, true, 0);
        NGUItools.ShowGameObject(panelMenu.buttonGallery, false, 0);
        NGUItools.ShowGameObject(panelMenu.rootTabMenu, false, 0);
        NGUItools.ShowGameObject(panelMenu.rootTabButton, true, 0);      
        onItemClick(0+"");
    }

    private void onItemChipsClick(object arg) {
        // Each menu handler sets currentMenu before onItemClick, because refreshList branches on
        // it.
        if (currentMenu == MENU_ITEMCHIPS && !needRefresh)
        {
            return;
        }
        currentMenu = MENU_ITEMCHIPS;
        onItemClick(0+"");
    }

    private void onItemConsumerClick(object arg)
    {
        if (currentMenu == MENU_ITEMCONSUMER && !needRefresh)
        {
            return;
        }
        currentMenu = MENU_ITEMCONSUMER;
        onItemClick(0 + "");
    }

    private void onItemEquipClick(object arg) {
        if (currentMenu == MENU_EQUIP && !needRefresh)
        {
            return;
        }
        currentMenu = MENU_EQUIP;
        onItemClick(0 + "");
    }

    private void onItemScrollClick(object arg) {
        if (currentMenu == MENU_SCROLL && !needRefresh)
        {
            return;
        }
        currentMenu = MENU_SCROLL;
        onItemClick(0 + "");
    }

    private void onMenuClick(object arg)
    {       
        // A non-numeric argument makes Int32.Parse throw.
        int index = Int32.Parse((string)arg);
        switch (index)
        {
            case MENU_ALL:
                onBackToAll(null);
                break;
            case MENU_EQUIP:
                onItemEquipClick(null);
                break;
            case MENU_SCROLL:
                onItemScrollClick(null);
                break;
            case MENU_ITEMCHIPS:
                onItemChipsClick(null);
                break;
            case MENU_ITEMCONSUMER:
                onItemConsumerClick(null);
                break;
            case MENU_GALLERY:
                onGalleryClick(null);
                break;
            default:
                onBackClick(null);
                break;
        }

        // Called with the raw parsed index, including ids that took the default branch.
        panelMenu.switchTabMenu(index);
    }

    // 物品列表更新
    [Observer(COTK.NotifyType.ItemListUpdate)]
    public void ItemSellFinish(GameEvent evt)
    {              
        // Runs on any ItemListUpdate while bound, so it also ends the waiting indicator started by
        // sell or use and rebuilds the current menu.
        WaitingManager.getInstance().StopConnecting();
        refresh();
    }

    protected virtual void closeMenu()
    {
        // Each recycled row gets its listener and item cleared, so no row keeps a handler pointing
        // at this manager after close.
        if (listEquipBtn != null)
        {
            foreach (GameObject go in this.listEquipBtn)
            {
                go.GetComponent<EquipItemComponent>().setClickListener(null);
                go.GetComponent<EquipItemComponent>().setEquipItem(null, 0);
            }
            listEquipBtn.Clear();
        }
        if (this.EquipSellMgr != null) {
            EquipSellMgr.close(null);
        }
        if (this.EquipClassMgr != null)
        {
            EquipClassMgr.close(null);
        }
        // Closes the list and the panel; the merge popup is handled separately by hide and
        // destoryList.
        if (this.menu != null)
        {
            this.menu.close();
        }
        if (panelMenu != null) {
            panelMenu.close();
        }
    }
}
