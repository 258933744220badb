/*
 * Drives a screen where the player picks heroes to sell and sees their total price. Opening either
 * shows a background prefab first or reuses one passed in. The background setup then opens the
 * list prefab and the action panel together. The recycle list builds its rows through
 * transToGameobject, and a click toggles a hero in heroSellList, after which updateInfo reprices
 * the selection. Confirm opens a pop window whose callback sends the selected IDs to the server.
 * The HeroSell observer then rebuilds the list. closeMenu detaches every row listener before the
 * menus are closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using view.ui;
using model;
using CYMEZO.Game;
using CYMEZO.UIData;
using model.hero;
using COTK;
using COTK.Controllers;

/// <summary>
/// 出售武将列表菜单.
/// </summary>
public class HeroSellListManager : NUIManager
{
	#region 字段
	/// <summary>
	/// The list and panel prefabs are opened together in openMain, while the background prefab is
	/// opened on its own in openList.
	/// </summary>
	protected const string UI_PREFAB = "heroList"; 
	protected const string BG_PREFAB = "UIFullBG";
	protected const string PANEL_PREFAB = "UISellheroList";

	protected HeroList menu;
	protected UISellHeroList panelMenu;
	protected RecycleList heroList;
	
	protected GameObject window;
	protected GameObject windowPanel;
	protected GameObject windowBG;
	/// <summary>
	/// Holds the row objects handed out by transToGameobject, with no duplicates. heroButtonClick
	/// searches it to find the row showing a hero, and closeMenu walks it to clear listeners.
	/// </summary>
	protected List<GameObject> listHeroBtn;
	/// <summary>
	/// Holds the selected heroes. onConfirmClick passes this same list object to the pop window,
	/// not a copy.
	/// </summary>
	protected List<HeroContainer> heroSellList;
	protected PopHeroSellManager popHeroSellMgr;
	protected PopHeroSortManager HeroSortMgr;
	/// <summary>
	/// Cached total of the selection, refreshed only by updateInfo. onConfirmClick and heroSellSend
	/// both read it.
	/// </summary>
	private int heroPrice;
	#endregion
	#region 生命周期函数
	protected void onOpenCompleted(GameObject go)
	{
	}
	/// <summary>
	/// Runs each time the list prefab is instantiated, including after a sort or a sale, so every
	/// rebuild starts with an empty selection.
	/// </summary>
	protected void onInstantiated(GameObject window)
	{
		this.window = window;
		
		if(this.window != null) {
			this.window.transform.localPosition = new Vector3( 80 , -100 , 0 );
			menu = this.window.GetComponent<HeroList>();
			RecycleList list = window.GetComponentInChildren< RecycleList >(); 
			list.setTransformFunction(transToGameobject);
			heroList = list;

			listHeroBtn = new List<GameObject>();
			heroSellList =  new List<HeroContainer>();
			// The selection was just emptied, so the computed price is 0; the panel is only
			// updated if it already exists.
			updateInfo();
			
			// Rows are not created here; the recycle list asks transToGameobject for an object per
			// container.
			List<HeroContainer> heroList1 = HeroHelper.GetRestHeroList(LocalCache.Gamer);
			heroList.setContent<HeroContainer>(heroList1);
		}
	}
	
	protected void onPanelInstantiated(GameObject window)
	{
		windowPanel = window;
		if(windowPanel != null) {
			panelMenu = windowPanel.GetComponent<UISellHeroList>();
			// The panel starts at a price of 0 because no hero is selected yet.
			panelMenu.setRes(0);
			panelMenu.registerConfirmClick(onConfirmClick);
			panelMenu.registerSortClick(OnSortClick);
			panelMenu.registerCloseClick(close);
			panelMenu.registerGalleryClick(onGalleryClick);
			panelMenu.registerInfoClick(onInfoClick);
		}
	}
	
	/// <summary>
	/// Also called by reopenList with an existing background, so a reopen pauses the camera and
	/// hides the bars again. openMain is scheduled through Invoke rather than called directly.
	/// </summary>
	protected void onBgInstantiated(GameObject windowBG)
	{
		this.windowBG = windowBG;
		if(this.windowBG != null) {
			UIFullBGMenu bg = this.windowBG.GetComponent<UIFullBGMenu>();
			model.GameManager.getInstance().pauseMainCamera(); // ui调用时直接暂停主摄相机
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
			Invoke("openMain", 0);
		}
	}
	
	private void openMain()
	{
		ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB,PANEL_PREFAB},onOpenCompleted,new ui.OnInstantiateOver[]{onInstantiated,onPanelInstantiated},anchor,true);
	}
	
	/// <summary>
	/// 创建出售武将界面.
	/// </summary>
	/// <param name='arg'>版本2，由自由主菜单传入</param>
	public override void open(object arg)
	{
		openList(arg);
	}

	/// <summary>
	/// A non-null arg is cast to GameObject, which throws for any other type. Setting isHasBG marks
	/// the background as not owned, so destoryList leaves it open.
	/// </summary>
	protected void openList(object arg)
	{
		GameObject bg = null;
		if(arg != null) {
			bg = (GameObject)arg;
		}
		windowBG = bg;
		if(windowBG == null) {
			ui.UIManager.getInstance().openUI(new string[]{BG_PREFAB},onOpenCompleted,new ui.OnInstantiateOver[]{onBgInstantiated},anchor,true);
		} else {
			isHasBG = true;
			reopen(windowBG);
		}
	}
	
	public override void reopen(object arg) {
		reopenList(arg);
	}
	/// <summary>
	/// With a null arg, as from updateList, the stored windowBG decides whether anything happens.
	/// </summary>
	protected void reopenList(object arg)
	{
		if(windowBG != null) {
			// reopen时需要设置barVisiable，不需要setActive
			onBgInstantiated(windowBG);
		}
	}
	/// <summary>
	/// The order is: close menus, close the background only if this screen opened it, restore the
	/// camera and bars, then destroy itself.
	/// </summary>
	protected void destoryList(object arg)
	{
		closeMenu();
		
		if(!isHasBG && windowBG != null) {
			UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
			bg.close();
		}
		// ui调用时直接恢复摄相机
		model.GameManager.getInstance().restoreMainCamera();
		UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);

		if(this.gameObject != null) {
			Destroy( this.gameObject);
		}
	}
	public override void destory(object arg)
	{
		destoryList(arg);
	}
	/// <summary>
	/// 隐藏菜单，供返回使用
	/// </summary>
	/// <param name='arg'>版本-1：不处理</param>
	public override void hide(object arg)
	{
		closeMenu();
	}

	/// <summary>
	/// Clearing the hero and listeners on each row stops recycled rows from calling back into this
	/// manager after it closes.
	/// </summary>
	protected void closeMenu(){
		foreach( GameObject hero in listHeroBtn ) {
			hero.GetComponent<HeroHeadComponent>().setClickListener(null);
			hero.GetComponent<HeroHeadComponent>().setHero(null);
			hero.GetComponent<HeroHeadComponent>().setLongPressListener(null);
		}
		listHeroBtn.Clear();
		
		if(HeroSortMgr != null) {
			HeroSortMgr.close(null);
		}

		if(popHeroSellMgr != null)
		{
			popHeroSellMgr.close(null);
		}
		if(panelMenu != null) {
			panelMenu.close();
		}
		if(menu != null) {
			menu.close();
		}

	}

	#endregion
	
	/// <summary>
	/// Only HeroContainer items are served, always from cache 0. It returns null when the item has
	/// another type or the cache is empty. The selection state is set on every call because a
	/// recycled object may have shown a different hero before.
	/// </summary>
	protected GameObject transToGameobject(object obj , Queue< GameObject >[] caches , out int cacheIdx )
	{
		// 用于recyclist回调函数
		cacheIdx = 0;
		if (obj is HeroContainer) {
			cacheIdx = 0;
			Queue<GameObject> cache = caches[0];
			if(cache.Count > 0) {
				GameObject go = cache.Dequeue();
				HeroContainer heroBtn = (HeroContainer)obj;
				go.GetComponent<HeroHeadComponent>().setHero( heroBtn );
				go.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
				go.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
				if(!listHeroBtn.Contains( go )) {
					listHeroBtn.Add(go);
				}
				if(heroSellList.Contains(heroBtn)) {
					go.GetComponent<HeroHeadComponent>().setSelected(true);
				} else {
					go.GetComponent<HeroHeadComponent>().setSelected(false);
				}

				return go;
			}
		}
		return null;
	}
	/// <summary>
	/// 武将信息.
	/// </summary>
	/// <param name='arg'>Arg.</param>
	protected void heroInfoClick(object arg)
	{
		// Null args and heroes with HeroID of 0 or less are ignored.
		if (arg == null) {
			return;
		}
		
		HeroContainer container = (HeroContainer)arg;

		if (container.Hero.Data.HeroID <= 0) {
			return;
		}
		menuHeroInfo3DByContainer(container,windowBG);
	}
	/// <summary>
	/// 根据参数弹出武将信息界面
	/// </summary>
	/// <param name='heroContainer'>武将Container</param>
	/// <param name='menubg'>菜单界面</param>
	protected void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
	{			
		// The pushed control reads these by position: container, background, a null event
		// callback, then true.
		List<object> windowParam = new List<object> ();
		windowParam.Add (heroContainer);
		windowParam.Add (menubg);
		windowParam.Add (null); // param 3 表示事件监听回调
		windowParam.Add (true);
		MainUIManager.getInstence ().pushWindows ("prefabs/menuControl/heroInfoControl", windowParam);
	}

	protected void OnSortClick(object arg)
	{
		// The sort popup gets an empty selection list, the done callback and 0.
		List<int> seleected = new List<int>();
		List<object> paramList = new List<object>();
		paramList.Add(seleected);
		paramList.Add(new OnEvent(OnSortDoneClick));
		paramList.Add(0);
		HeroSortMgr = (PopHeroSortManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/heroSortMenuControl" , paramList , false, false);
	}

	protected void OnSortDoneClick(object arg)
	{
		if(arg != null)
		{
			// arg is a numeric string cast to HeroSortType, so int.Parse throws on anything else.
			// Sorting the gamer's list and reopening the list prefab rebuilds the rows, which also
			// clears the selection.
			int sortType = int.Parse( arg as string );
			HeroHelper.SortHeroList(LocalCache.Gamer,(HeroSortType)sortType , true);
			menu.close();
			ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB},onOpenCompleted,new ui.OnInstantiateOver[]{onInstantiated},anchor,true);
		}
	}
	
	protected void onConfirmClick(object arg)
	{
		// heroPrice is boxed here, so the popup keeps the price as of this click.
		object[] param = new object[3] {
			new OnEvent(onSellDoneClick),
			heroSellList,
			heroPrice,
		};
		popHeroSellMgr = (PopHeroSellManager) MainUIManager.getInstence ().createPopWindows ("prefabs/menucontrol/PopHeroSellControl",param ,false,false);
	}
	protected void updateList()
	{
		// hide closes the panels, and reopen runs the background setup again, which reopens the
		// list and the panel.
		hide(null);
		reopen(null);
	}
	// 具体的出售操作
	protected void onSellDoneClick(object arg)
	{
				// Unique IDs are joined with ';'. For example, IDs 12, 34 and 56 give "12;34;56",
				// and an empty selection sends an empty string.
				string heroSell = string.Empty;
				int i = 0 ;
				foreach (HeroContainer hero in heroSellList) {
						if (i == 0) {
								heroSell += hero.Hero.UniqueID;
						} else {
								heroSell = heroSell + ";" + hero.Hero.UniqueID;
						}
						i++;
				}
				heroSellSend (heroSell);
	}

	protected void heroSellSend(string heroSell)
	{
		// Binding lets the HeroSell observer receive the reply, and that observer unbinds and
		// stops the waiting indicator. The statistic records the current money minus heroPrice.
		ClientNotifier.Instance().Bind(this);
		WaitingManager.getInstance().StartConnecting();
		StatisticTools.GainVirtualCurrency("sellHero", heroPrice, GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.Money) - heroPrice, GameValueType.Money);
		DataSender.SellHero(heroSell);
	}
	
	protected void heroButtonClick(object arg)
	{
		if (arg == null) {
						return;
				}

				HeroContainer heroContainer = (HeroContainer)arg;
				if (heroContainer.Hero.Data.HeroID <= 0) {
						return;
				}
				// Rows are matched by reference to the container they display.
				GameObject go = listHeroBtn.Find (h => h.GetComponent<HeroHeadComponent> ().getHero () == heroContainer);
				if (heroSellList.Contains (heroContainer)) {
						go.GetComponent<HeroHeadComponent> ().setSelected (false);
						heroSellList.Remove (heroContainer);
				} else {
						go.GetComponent<HeroHeadComponent> ().setSelected (true);
						heroSellList.Add (heroContainer);
				}
				updateInfo ();
	}

	/// <summary>
	/// 计算售价
	/// </summary>
	private int calculateTotalPrice()
	{
		// Each hero adds Price × Level. For example, price 100 at level 3 plus price 50 at level 2
		// gives 300 + 100 = 400.
		int total = 0;
		foreach (HeroContainer hero in heroSellList) {
			total = total + hero.Hero.Data.Price * hero.Hero.Level;
		}
		return total;
	}	
		
	protected void updateInfo()
	{
		heroPrice = calculateTotalPrice();
		if(panelMenu != null) {
			panelMenu.setRes(heroPrice);
		}
	}
	
	/// <summary>
	/// Runs when the server reports a sale. It reopens only the list prefab, and onInstantiated
	/// then reloads the remaining heroes and resets the selection and price.
	/// </summary>
	[COTK.Observer(COTK.NotifyType.HeroSell)]
	public void updateList(GameEvent evt)
	{
		foreach( GameObject hero in listHeroBtn ) {
			hero.GetComponent<HeroHeadComponent>().setClickListener(null);
			hero.GetComponent<HeroHeadComponent>().setHero(null);
		}
		listHeroBtn.Clear();
		if(menu != null) {
			menu.close();
		}
		ClientNotifier.Instance().Unbind(this);
		WaitingManager.getInstance().StopConnecting();
		ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB},onOpenCompleted,new ui.OnInstantiateOver[]{onInstantiated},anchor,true);
	}

	protected void onInfoClick(object arg)
	{
		// The pushed menu gets windowBG only when the background was passed in from outside;
		// otherwise it gets null.
		closeOnly(null);
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl",null);
		} else {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl",windowBG);
		}
	}
	
	protected void onSellClick(object arg)
	{
		closeOnly(null);
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroSellMenuControl",null);
		} else {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroSellMenuControl",windowBG);
		}
	}
	
	protected void onGalleryClick(object arg)
	{
		closeOnly(null);
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroDexMenuControl",null);
		} else {
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroDexMenuControl",windowBG);
		}
	}
	
}
