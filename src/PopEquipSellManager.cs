/*
 * Shows a popup for one inventory item with sell, detail (hero list), use and merge pages, and
 * hands the player's confirmed choice back through callbacks given by the opener. open unpacks
 * those callbacks, classifies the item and asks UIManager for two prefabs, the panel and a hero
 * list. Their instantiation callbacks fill in `menu`, `equipList` and `heroMenu`. Update waits
 * until all three are loaded, then places the hero list once. A single counter, `itemSellNum`, is
 * shared by the sell and use pages: plus, minus and max adjust it, and the confirm handlers send
 * it along with the item. `openType`, set by the page buttons, decides which page onSellMoveOver
 * reveals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using model;
using model.hero;
using DrasaNia.Framework;

public class PopEquipSellManager : PopManager
{
	protected const string UI_PREFAB = "PopEquipSellPanel";
	protected const string HERO_PREFAB = "equipHeroList";
	protected HeroList heroMenu;
	protected RecycleList heroList;

	protected GameObject window;

	protected GameObject[] equipItems;
	protected EquipItemPrefab equipList;
	protected bool HeadLoaded = false;
	protected bool ItemLoaded = false;
	protected bool MenuLoaded = false;
	protected PopEquipSellMenu menu;
	/// <summary>
	/// Set by onSellClick, onDetailClick and onUseClick and read only in onSellMoveOver; it starts
	/// at 0, which is OPENTYPE_SELL.
	/// </summary>
	private int openType;
	private const int OPENTYPE_SELL = 0;
	private const int OPENTYPE_DETAIL = 1;
	private const int OPENTYPE_USE = 2;
	private OnEvent buttonConfirmSellClick;
	private OnEvent buttonConfirmUseClick;
	private OnEvent buttonHeroCheckClick;
	private OnEvent buttonEquipGetClick;
	private Item equipItem;
	/// <summary>
	/// Quantity chosen on either the sell or the use page; the plus and minus handlers keep it
	/// between 0 and equipItem.Number, and initSell and initUse reset it to 0.
	/// </summary>
	private int itemSellNum;
	/// <summary>
	/// Raised in onInstantiated and cleared by Update after the hero list has been placed, so the
	/// placement runs once.
	/// </summary>
	private bool needRefresh;
	private bool isChips = false;
	private bool isUseItem = false;

	/// <summary>
	/// The argument must be a List of at least five entries in the order item, sell-confirm,
	/// hero-check, equip-get and use-confirm; a null entry leaves its field unset. equipItem must
	/// be set by the classification below, because its Data is read unconditionally.
	/// </summary>
	override public void open(System.Object arg)
	{
		if (arg != null)
		{
			List<System.Object> list = (List<System.Object>)arg;
			if (list[0] != null)
			{
				equipItem = (Item)list[0];
			}
			if (list[1] != null)
			{
				buttonConfirmSellClick = (OnEvent)list[1];
			}
			if (list[2] != null)
			{
				buttonHeroCheckClick = (OnEvent)list[2];
			}
			if (list[3] != null)
			{
				buttonEquipGetClick = (OnEvent)list[3];
			}

			if (list[4] != null)
			{
				buttonConfirmUseClick = (OnEvent)list[4];
			}

		}

		// Fragments are checked first, so a fragment sets only isChips; reagents and tokens set
		// isUseItem. These flags pick the action button in onInstantiated.
		if (ItemHelper.IsEquipFragment(equipItem.Data)){
			isChips = true;
		}else if(equipItem.Data.Type == ItemType.Reagent || equipItem.Data.Type == ItemType.Token){
			isUseItem = true;
		}

		// Instantiation callbacks are paired with prefab names by array position: onInstantiated
		// for the panel and onHeroItemInstantiated for the hero list. onOpenCompleted builds the
		// icons, which needs both menu and equipList already set.
		ui.UIManager.getInstance().openUI(new string[]{
			UI_PREFAB,
			HERO_PREFAB
		}, onOpenCompleted, new ui.OnInstantiateOver[]{
			onInstantiated,
			onHeroItemInstantiated
		}, anchor, true);
	}
	
	/// <summary>
	/// Item icons are returned to the cache first. The hero list is detached from the menu's anchor
	/// so it is no longer a child of the menu when each one is closed separately.
	/// </summary>
	override public void destory(System.Object arg)
	{
		freeItemCache();
		if(heroMenu != null)
		{
			menu.equipHeroPos.transform.DetachChildren();
			heroMenu.close();
		}
		if (menu != null)
		{
			menu.close();
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	void onOpenCompleted(GameObject go){
		initIcon();
	}

	/// <summary>
	/// The two prefabs report through separate callbacks, so this polls every frame until the menu,
	/// hero list and item prefab are all present; clearing needRefresh first makes the work happen
	/// once.
	/// </summary>
	void Update()
	{
		if (MenuLoaded && HeadLoaded && ItemLoaded && needRefresh)
		{
			needRefresh = false;
			initHeroList();
		}
	}

	private void freeItemCache()
	{
		equipList.freeAll();
	}
	
	private void initData()
	{
		if (null != menu && null != equipItem)
		{
			initSell();
			initDetail();
			initUse();
		}
	}

	/// <summary>
	/// Reparents the hero list under the menu's hero slot at 0.95 scale and gives its panel a depth
	/// 20 above the menu root, so NGUI draws the list over the menu.
	/// </summary>
	private void initHeroList()
	{
		if (null != heroMenu && menu != null)
		{
			heroMenu.transform.parent = menu.equipHeroPos.transform;
			heroMenu.transform.localPosition = Vector3.zero;
			heroMenu.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			UIPanel p = heroMenu.transform.GetComponentInChildren<UIPanel>();
			p.depth = menu.root.depth + 20;
		}
	}

	/// <summary>
	/// Takes four icons from equipList's cache index 0, each showing the same item with empty
	/// labels, and puts them in the main, sell, hero and use slots. The last three are shown at
	/// half scale, and the icon panel's depth is matched to the menu panel.
	/// </summary>
	private void initIcon()
	{
		if (menu != null)
		{
			GameObject itemObj = equipList.getCacheObj(0);
			EquipItemComponent equipItem = itemObj.GetComponent<EquipItemComponent>();
			equipItem.setEquipItem(this.equipItem, 10);
			equipItem.setLabel(string.Empty,Color.white);
			equipItem.setNameLabel(string.Empty,Color.white);
			menu.setEquipItem(itemObj);
			
			itemObj = equipList.getCacheObj(0);
			equipItem = itemObj.GetComponent<EquipItemComponent>();
			equipItem.setEquipItem(this.equipItem, 10);
			equipItem.setLabel(string.Empty,Color.white);
			equipItem.setNameLabel(string.Empty,Color.white);
			menu.setSellEquipItem(itemObj);
			itemObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);


			itemObj = equipList.getCacheObj(0);
			equipItem = itemObj.GetComponent<EquipItemComponent>();
			equipItem.setEquipItem(this.equipItem, 10);
			equipItem.setLabel(string.Empty,Color.white);
			equipItem.setNameLabel(string.Empty,Color.white);
			menu.setHeroEquipItem(itemObj);
			itemObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);


			itemObj = equipList.getCacheObj(0);
			equipItem = itemObj.GetComponent<EquipItemComponent>();
			equipItem.setEquipItem(this.equipItem, 10);
			equipItem.setLabel(string.Empty,Color.white);
			equipItem.setNameLabel(string.Empty,Color.white);
			menu.setUseEquipItem(itemObj);
			itemObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			
			equipList.transform.GetComponent<UIPanel>().depth = menu.transform.GetComponent<UIPanel>().depth;
		}
	}
	
	/// <summary>
	/// With Number 7 and Price 20, the count reads "0/7", the unit cost "20" and the running cost
	/// "0".
	/// </summary>
	private void initSell()
	{
		itemSellNum = 0;
		menu.setSellItemName(equipItem.Data.Name);
		menu.setSellNum(itemSellNum + "/" + equipItem.Number);
		menu.setSingleCost(equipItem.Data.Price + string.Empty);
		menu.setNowSellCost(itemSellNum * equipItem.Data.Price + string.Empty);
		menu.setItemName(equipItem.Data.Name);
	}
	
	private void initUse()
	{
		itemSellNum = 0;
		menu.setUseItemName(equipItem.Data.Name);
		menu.setUseNum(itemSellNum + "/" + equipItem.Number);
	}
	
	/// <summary>
	/// The owned count comes from the player's cache rather than from equipItem.Number. Each
	/// attribute adds one line: a percent-type value of 12 gives "Name +12%", a value of -3 gives
	/// "Name -3" (plain space, the minus comes from the number), and 0 gives "Name 0".
	/// </summary>
	private void initDetail()
	{
		menu.setEquipName(equipItem.Data.Name);
		menu.setEquipDesc(equipItem.Data.Description);
		menu.setEquipLimit(equipItem.Data.Price + string.Empty);
		menu.setEquipNum(ItemHelper.getItemsNum(LocalCache.Gamer,equipItem.ItemID) + string.Empty);
		List<AttributeValue> attList = equipItem.Data.AttributeTable;
		string equipProp = string.Empty;
		foreach (AttributeValue att in attList)
		{
			equipProp = equipProp + LanguageCache.Get(att.Type.ToString());
			string pecent = string.Empty;
			string symbol = " ";
			float value = att.Value;
			if (ItemHelper.isEquipPropPecentValue(att.Type))
			{
				pecent = "%";
			}
			if (att.Value > 0)
			{
				symbol = " +";
			}
			equipProp = equipProp + symbol + value + pecent + "\n";
		}
		menu.setEquipProp(equipProp);
	}

	/// <summary>
	/// Every menu button is wired here, and back and close share one handler. initData runs before
	/// equipList is assigned, which is fine because it only sets texts. Button choice: fragments
	/// get merge, reagents get use(true), tokens get use(false), scrolls get detail(false) and
	/// everything else gets detail(true).
	/// </summary>
	void onInstantiated(GameObject window)
	{
		this.window = window; 
		if (null != this.window)
		{
			menu = this.window.GetComponent<PopEquipSellMenu>();
			menu.registConfirmSellClick(onConfirmSellClick);
			menu.registPlusClick(onPlusClick);
			menu.registMaxClick(onMaxClick);
			menu.registMinusClick(onMinusClick);
			menu.registDetailClick(onDetailClick);
			menu.registSellClick(onSellClick);
			menu.registCloseClick(onCloseClick);
			menu.registSellMoveOverClick(onSellMoveOver);
			menu.registBackClick(onCloseClick);
			menu.registMergeClick(onMergeClick);
			menu.registUseClick(onUseClick);
			menu.registConfirmUseClick(onConfirmUseClick);

			initData();

			MenuLoaded = true;
			needRefresh = true;

			equipList = (EquipItemPrefab)menu.getEquipItem().GetComponent<EquipItemPrefab>();
			ItemLoaded = true;
			if(isChips){
				menu.showMergeBtn();
			}else if(isUseItem){
				if(equipItem.Data.Type ==  ItemType.Reagent){
					menu.showUseBtn(true);
				}else{
					menu.showUseBtn(false);
				}
			}else if(equipItem.Data.Type == ItemType.Scroll){
				menu.showDetailBtn(false);
			}else{
				menu.showDetailBtn(true);
			}
			utils.NGUItools.ShowGameObject(window,true,-3000);
		}
	}

	/// <summary>
	/// Hooks the recycle list to transToGameobject so it can turn each HeroContainer into a pooled
	/// head object.
	/// </summary>
	protected void onHeroItemInstantiated(GameObject heroItem)
	{
		if (heroItem != null)
		{
			heroMenu = heroItem.GetComponent<HeroList>();
			RecycleList HeroRecycleList = heroItem.GetComponentInChildren<RecycleList>();
			HeroRecycleList.setTransformFunction(transToGameobject);
			heroList = HeroRecycleList;
			HeadLoaded = true;
		}
	}

	/// <summary>
	/// Only HeroContainer entries are drawn, using pool 0. It returns null when the object is not a
	/// hero or the pool is empty. Each reused head is un-greyed and has its click listener cleared,
	/// so heads in this list do nothing when tapped.
	/// </summary>
	protected virtual GameObject transToGameobject(System.Object obj, Queue<GameObject>[] caches, out int cacheIdx)
	{
		cacheIdx = 0;
		if (obj is HeroContainer)
		{
			cacheIdx = 0;
			Queue<GameObject> cache = caches[0];
			if(cache.Count == 0)
			{
				return null;
			}
			GameObject item = cache.Dequeue();
			HeroContainer hero = (HeroContainer)obj;
			item.GetComponent<HeroHeadComponent>().setGrey(false);
			item.GetComponent<HeroHeadComponent>().setHero(hero);
			item.GetComponent<HeroHeadComponent>().setClickListener(null);
			return item;
		}
		return null;
	}

	private void onHeroClick(System.Object arg)
	{
		close(null);
		if(buttonHeroCheckClick != null)
		{
			buttonHeroCheckClick(arg);
		}
	}

	/// <summary>
	/// Runs after the page transition. In detail mode it fills the hero list with the heroes
	/// HeroHelper.GetHerosByItem returns for this item.
	/// </summary>
	private void onSellMoveOver(System.Object arg)
	{
		if(null!=menu){
			if (this.openType == OPENTYPE_USE) {
				menu.showUseMenu();
			} else if (this.openType == OPENTYPE_SELL) {
				menu.showSellMenu ();
			} else if (this.openType == OPENTYPE_DETAIL) {
				menu.showHeroList ();
				List<HeroContainer> heroItem = HeroHelper.GetHerosByItem (LocalCache.Gamer, this.equipItem);
				heroList.setContent<HeroContainer> (heroItem);
			}
		}
	}

	/// <summary>
	/// The popup closes before the callback runs. The callback gets [item, count]; a count of 0
	/// shows a notice instead, and with no callback set nothing happens.
	/// </summary>
	private void onConfirmSellClick(System.Object arg)
	{
		close(null);
		if(buttonConfirmSellClick != null)
		{
			if(itemSellNum>0){
				List<System.Object> obj = new List<object>();
				obj.Add(equipItem);
				obj.Add(itemSellNum);
				buttonConfirmSellClick(obj);
			}else{
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,TxtConstants.TXT_ITEMSELL_NONUM,
				                                       TxtConstants.TXT_YES,TxtConstants.TXT_NO,
				                                       null,null,null,1,null,null );
			}


		}
	}

	private void onSellClick(System.Object arg)
	{
		this.openType = OPENTYPE_SELL;
	}

	private void onDetailClick(System.Object arg)
	{
		this.openType = OPENTYPE_DETAIL;
	}

	/// <summary>
	/// The sell count, sell cost and use count are all refreshed because both pages share the
	/// counter. At 0 the click is ignored.
	/// </summary>
	private void onMinusClick(System.Object arg)
	{
		if(null != menu)
		{
			if(itemSellNum > 0)
			{
				itemSellNum--;
				menu.setSellNum(itemSellNum + "/" + equipItem.Number);
				menu.setNowSellCost(itemSellNum * equipItem.Data.Price + string.Empty);
				menu.setUseNum(itemSellNum + "/" + equipItem.Number);
			}
		}
	}
	
	/// <summary>
	/// With Number 3, a count of 3 ignores further clicks; from 2, a click gives "3/3" and a cost
	/// of 3 × Price.
	/// </summary>
	private void onPlusClick(System.Object arg)
	{
		if(null != menu)
		{
			if(itemSellNum < equipItem.Number)
			{
				itemSellNum++;
				menu.setSellNum(itemSellNum + "/" + equipItem.Number);
				menu.setNowSellCost(itemSellNum * equipItem.Data.Price + string.Empty);
				menu.setUseNum(itemSellNum + "/" + equipItem.Number);
			}
		}
	}
	
	/// <summary>
	/// Jumps straight to the full stack; with Number 5 and Price 20 it shows "5/5" and "100".
	/// </summary>
	private void onMaxClick(System.Object arg)
	{
		if(null != menu)
		{
			itemSellNum = equipItem.Number;
			menu.setSellNum(itemSellNum + "/" + equipItem.Number);
			menu.setNowSellCost(itemSellNum * equipItem.Data.Price + string.Empty);
			menu.setUseNum(itemSellNum + "/" + equipItem.Number);
		}
	}

	private void onBackClick(System.Object arg)
	{
		close(null);
	}

	private void onCloseClick(System.Object arg)
	{
		close(null);
	}

	/// <summary>
	/// Searches every item source in order for the first one whose ForgeReagentList contains this
	/// item's ID. It then opens the merge popup for one unit of that result, with arguments [item,
	/// null, null, 5, equip-get callback]. If no source matches, this popup simply stays closed.
	/// </summary>
	private void onMergeClick(System.Object arg){
		close (null);
		List<ItemSource> list = SourceCache<ItemSource>.GetSourceList().ToList ();
		
		ItemSource fsource = list.Find (delegate(ItemSource it) {
			return it.ForgeReagentList.Find(delegate(CYMEZO.Game.Reagent re){
				return re.ItemID == this.equipItem.ItemID;
			}) != null;
		});
		
		if (fsource != null) {
			Item equip = ItemHelper.createItem (fsource.ItemID, 1);					
			
			List<System.Object> equipInfo = new List<object> ();
			equipInfo.Add (equip);
			equipInfo.Add (null);
			equipInfo.Add (null);
			equipInfo.Add (5);
			equipInfo.Add (this.buttonEquipGetClick);
			MainUIManager.getInstence ().createPopWindows ("prefabs/menucontrol/equipMergeMenuControl", equipInfo, false, false);
		}
	}

	private void onUseClick(System.Object arg){
		this.openType = OPENTYPE_USE;
	}

	/// <summary>
	/// Works like sell confirmation: it closes, then sends [item, count] to the use callback, or
	/// shows the no-quantity notice when the count is 0.
	/// </summary>
	private void onConfirmUseClick(System.Object arg){
		close(null);
		if(this.buttonConfirmUseClick != null){
			if(this.itemSellNum > 0){
				List<System.Object> obj = new List<object>();
				obj.Add(this.equipItem);
				obj.Add(this.itemSellNum);
				this.buttonConfirmUseClick(obj);
			}else{
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,TxtConstants.TXT_ITEMSELL_NONUM,
				                                       TxtConstants.TXT_YES,TxtConstants.TXT_NO,
				                                       null,null,null,1,null,null );
			}
		}
	}

}
