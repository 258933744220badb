/*
 * Shows the purchase dialog for one shop sale. open takes the sale, its shop and a confirm
 * callback, then asks UIManager for four prefabs: the panel plus hero head, equipment item and
 * shop icon atlases. Each callback stores its component and sets a loaded flag, and Update calls
 * initData once all four have loaded and a refresh is pending. initData builds a hero or item icon
 * for the sale and fills in the name, description, owned count and cost. Confirm passes the sale
 * and shop back to the caller without closing the dialog.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ui;
using view.ui;
using model;
using utils;

using CYMEZO.UIData;
using CYMEZO.Game;
using model.hero;

public class PopShopBuyManager : PopManager
{
    protected const string PANEL_PREFAB = "PopShopBuyMenu";
    protected const string HEROITEM_PREFAB = "heroHeadPrefab";
    protected const string EQUIPMERGEITEM_PREFAB = "equipItemPrefab";
    protected const string SHOPICON_PREFAB = "shopIconPrefab";
    protected HeroHeadPrefab heroList;
    protected GameObject[] heroItems;
    protected GameObject[] equipMergeItems;
    protected EquipItemPrefab equipMergeList;
    protected GameObject[] shopIcons;
    protected ShopIconPrefab shopIconList;

    protected GameObject windowPanel;
    protected PopShopBuyMenu panelmenu;

	/// <summary>
	/// The four instantiation callbacks set the loaded flags, but only the panel callback raises
	/// needRefresh.
	/// </summary>
	private bool MenuLoaded = false;
    private bool ItemLoaded = false;
    private bool HeadLoaded = false;
    private bool ShopLoaded = false;
	private bool needRefresh = false;

    private ShopSale shopSale;
    private Shop shop;

    private OnEvent buttonConfirmClick;

    public PopShopBuyManager()
    {
       
    }
    public override void open(object arg)
    {
        if (arg != null)
        {
            List<object> param = (List<object>)arg;
            if (param[0] != null)
                shopSale = (ShopSale)param[0];
            if (param[1] != null)
                shop = (Shop)param[1];
            if (param[2] != null)
                buttonConfirmClick = (OnEvent)param[2];

            
        }

        string[] prefabList = new string[4] { 
            PANEL_PREFAB, 
            HEROITEM_PREFAB,
            EQUIPMERGEITEM_PREFAB,
            SHOPICON_PREFAB
        };
        OnInstantiateOver[] queueOvers = new OnInstantiateOver[4] { 
            onPanelInstantiated,
            onHeroItemInstantiated,
            onEquipItemInstantiated, 
            onShopIconInstantiated };
        UIManager.getInstance().openUI(prefabList, onOpenCompleted, queueOvers, anchor, true);
    }
    public override void destory(object arg)
    {
        // These are Unity objects, so the implicit bool check also treats components that were
        // already destroyed as absent.
        if (heroList)
            heroList.close();
        if (equipMergeList)
            equipMergeList.close();
        if (shopIconList)
            shopIconList.close();

        if (panelmenu != null)
            panelmenu.close();
        
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Hiding closes only the panel; the atlas holders stay alive.
    /// </summary>
    public override void hide(object arg)
    {
        if (panelmenu != null)
            panelmenu.close();
    }
    public override void reopen(object arg)
    {
        // Calling open with null keeps the stored sale, shop and callback, because open overwrites
        // them only when it is given arguments.
        open(null);
    }
    void Update()
    {
		if (needRefresh && MenuLoaded && ShopLoaded && ItemLoaded && HeadLoaded)
        {
            initData();
            needRefresh = false;
        }
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;

        if (windowPanel != null)
        {
            panelmenu = windowPanel.GetComponent<PopShopBuyMenu>();
            panelmenu.registerConfirmClick(onConfirmClick);
            panelmenu.registerCloseClick(onCloseClick);
            // The icon, name and description start blank until initData fills them, once all
            // prefabs are present.
            panelmenu.setIcon(null);
            panelmenu.setIconName(string.Empty);
            panelmenu.setIconDesc(string.Empty);

            MenuLoaded = true;
            needRefresh = true;
        }
    }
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

    private void onShopIconInstantiated(GameObject shopItem)
    {
        if (shopItem != null)
        {
            shopIconList = shopItem.GetComponent<ShopIconPrefab>();
            shopIcons = shopIconList.atlasPrefab;
            ShopLoaded = true;
        }
    }

    private void initData()
    {

        if (panelmenu != null)
        {

            GameObject iconItem = null;

            // The item source decides the branch: heroes and hero fragments use the hero head
            // atlas, and everything else uses the equipment item atlas.
            ItemSource item = ItemHelper.getItemSource(shopSale.ItemID);
            if (item.IsHero)
            {
                iconItem = Instantiate(heroItems[0]) as GameObject;
                HeroHeadComponent iconComponent = iconItem.GetComponent<HeroHeadComponent>();
                HeroContainer heroContainer = HeroUtils.convertToHeroContainer(item.HeroID, 0, 0, null, item.ItemID);
                iconComponent.setHero(heroContainer);
				iconComponent.setLabel(string.Empty, Color.white);
                panelmenu.setIconName(heroContainer.Hero.Data.Name);
                
                // Fragments take their description from the item source, while whole heroes take
                // it from the hero's data.
                if (item.Type == ItemType.HeroFragment)
                {
                    panelmenu.setIconDesc(item.Description);
                }
                else
                {
                    panelmenu.setIconDesc(heroContainer.Hero.Data.Description);
                }
                // The sale quantity is written into the head's level label, enlarged to 1.5 times;
                // a sale of 10 shows "x10".
                iconComponent.levelInfo.GetComponent<UILabel>().text = "x" + shopSale.Number;
                iconComponent.levelInfo.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                // The owned count is shown beside the icon as text, counted from LocalCache.Gamer.
                int num = HeroHelper.GetHerosNum(LocalCache.Gamer, item);
                panelmenu.setIconNum(num + string.Empty);
            }
            else
            {
                iconItem = Instantiate(equipMergeItems[0]) as GameObject;
                EquipItemComponent iconComponent = iconItem.GetComponent<EquipItemComponent>();
                Item building = ItemHelper.createItem(item.ItemID, 1);
                iconComponent.setEquipItem(building, 10);
				iconComponent.setLabel("x" + shopSale.Number,Color.white);
				
                iconComponent.quantityInfo.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				iconComponent.setNameLabel(string.Empty, Color.white);
                panelmenu.setIconName(building.Data.Name);
                panelmenu.setIconDesc(building.Data.Description);

                int num = ItemHelper.getItemsNum(LocalCache.Gamer, item.ItemID);
                panelmenu.setIconNum(num + string.Empty);
            }

            if (iconItem == null)
                return;

            panelmenu.setIcon(iconItem);
            panelmenu.setCost(shopSale.CostValue + string.Empty);
            // The cost sprite is named by the text of CostType, so the atlas needs a sprite named
            // after each cost type value.
            panelmenu.SpriteIcon.spriteName = shopSale.CostType.ToString();
        }
    }
	
	private void onCloseClick(object arg)
    {
        close(null);
    }
    
    private void onConfirmClick(object arg)
    {
        // Without a callback, confirm does nothing, and the dialog stays open either way.
        if (buttonConfirmClick != null)
        {
            // The callback receives shopSale and then shop, in that order.
            List<object> list = new List<object>();
            list.Add(shopSale);
            list.Add(shop);
            buttonConfirmClick(list);
        }
    }
}
