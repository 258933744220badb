/*
 * Three screens list the player's heroes in a pooled scrolling list, built from list, panel and
 * full-screen background prefabs. HeroListManager opens or reuses the background, hides the main
 * menu bars and pauses the main camera, then opens the list and panel. Tapping a hero there opens
 * its info window. HeroMergeListManager reuses that flow for heroes of type Hero, and turns a tap
 * into a single choice sent to a caller callback, after which it closes. HeroMergeMatListManager
 * is separate: the player picks up to five material heroes across filter tabs and returns them on
 * confirm. In all three, listHeroBtn records every row handed out so closing can detach listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using COTK.Utils;
using model;
using model.hero;
using ui;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;

#region HeroListManager
public class HeroListManager : NUIManager
{
	
	protected const string UI_PREFAB = "heroList";
	protected const string BG_PREFAB = "UIFullBG";
	protected const string PANEL_PREFAB = "UIHeroInfoListPanel";
	
	protected HeroList menu;
	protected UIHeroGalleryList panelMenu;
	protected RecycleList heroList;
	protected GameObject window;
	protected GameObject windowPanel;
	protected GameObject windowBG;
	protected List<GameObject> listHeroBtn;
	
	protected PopHeroSortManager HeroSortMgr;

	protected List<HeroContainer> HeroSortedList;
	
	protected TweenPosition listEfx;
	
	/// <summary>
	/// Update polls these flags and calls initData once, only after the list (ListLoaded) and the
	/// panel (MenuLoaded) have both been instantiated, whichever comes first.
	/// </summary>
	protected bool needRefresh;
	protected bool MenuLoaded, ListLoaded;
	
	/// <summary>
	/// Scroll position captured by hide just before the rows are torn down.
	/// </summary>
	protected RecycleListPosition lastPos;
	
	protected virtual void onOpenCompleted( GameObject go )
	{
		
	}
	
	protected virtual void Update()
	{
		if(needRefresh && ListLoaded && MenuLoaded)
		{
			initData();
			needRefresh=false;
		}
	}
	
	public void SetMode()
	{
		
	}
	
	protected virtual void initData()
	{
		
	}
	
	protected virtual void onInstantiated(GameObject window)
	{
		this.window = window;
		if(this.window!=null)
		{
			// Fixed offset that places the list inside the background; HeroMergeListManager uses
			// its own offset.
			this.window.transform.localPosition=new Vector3(-51f,-55f,0f);
			menu = this.window.GetComponent<HeroList>();
			RecycleList heroList=window.GetComponentInChildren<RecycleList>();
			// The recycle list calls transToGameobject to turn each content object into a pooled
			// row.
			heroList.setTransformFunction( new CacheSelector(transToGameobject) );
			this.heroList = heroList;
			// Starts empty; transToGameobject adds each row it hands out, and closeMenu clears
			// their listeners and then empties it.
			listHeroBtn=new List<GameObject>();
			// Assigns the cached player list itself, not a copy, so the list shows that list's
			// current order.
			HeroSortedList = LocalCache.Gamer.HeroList;
			this.heroList.setContent( HeroSortedList);
			addEfx();
			ListLoaded=true;
			// Together with MenuLoaded from onPanelInstantiated, this lets the next Update run
			// initData.
			needRefresh=true;
		}
	}
	
	protected void addEfx()
	{
		
	}
	
	protected void onPanelInstantiated(GameObject window)
	{
		windowPanel = window;
		if(windowPanel!=null)
		{
			panelMenu=windowPanel.GetComponent<UIHeroGalleryList>();
			panelMenu.registerSortClick(OnSortClick);//物品排序菜单
			panelMenu.registerCloseClick(close);
			MenuLoaded=true;
		}
	}
	
	protected void onBgInstantiated(GameObject windowBG)
	{
		this.windowBG=windowBG;
		if(this.windowBG!=null)
		{
			UIFullBGMenu bgMenu=this.windowBG.GetComponent<UIFullBGMenu>();
			GameManager.getInstance().pauseMainCamera();
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
			UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
			
			// Invoke finds openMain by its string name, so renaming that method breaks this call
			// without a compile error.
			Invoke("openMain",0f);
			
		}
	}
	private void openMain()
	{
		
		// The callbacks are given in the same order as the prefab names: onInstantiated with the
		// hero list, onPanelInstantiated with the panel.
		UIManager.getInstance().openUI(new string[2]{UI_PREFAB,PANEL_PREFAB}, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver[2]{onInstantiated,onPanelInstantiated}, anchor, true);
	}
	protected virtual void openList( object arg )
	{
		GameObject bg=null;
		// Any non-null argument must be a GameObject, or the cast throws InvalidCastException.
		if(arg!=null) bg=(GameObject)arg;
		windowBG=bg;
		if(windowBG==null)
		{
			UIManager.getInstance().openUI( new string[1] {BG_PREFAB}, new OnOpenComplete( onOpenCompleted ), new OnInstantiateOver[1] {onBgInstantiated }, anchor, true );
		}
		else
		{
			// Marks the background as supplied by the caller, so destoryList and the navigation
			// handlers leave it open or pass it on.
			isHasBG=true;
			onBgInstantiated(windowBG);
		}
	}
	
	public override void open(object arg)
	{
		openList(arg);
	}
	
	protected virtual void reopenList( object arg )
	{
		// Rerunning the background step hides the bars again and reopens the list and panel
		// through openMain; with no background nothing happens.
		if(windowBG!=null) onBgInstantiated(windowBG);
	}
	
	public override void reopen( object arg )
	{
		reopenList(arg);
	}
	
	protected virtual void destoryList( object arg )
	{
		closeMenu();
		// Only a background this manager opened is closed; a borrowed one stays for its owner.
		if(!isHasBG && windowBG!=null)
		{
			UIFullBGMenu bgMenu= windowBG.GetComponent<UIFullBGMenu>();
			bgMenu.close();
		}
		GameManager.getInstance().restoreMainCamera();
		UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
		UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
		
		if (gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}
	
	public override void destory(object arg)
	{
		destoryList(arg);
	}
	
	public override void hide(object arg)
	{
		// The position is read before closeMenu closes the list, and requires onInstantiated to
		// have set heroList first.
		lastPos=heroList.GetCurrentPosition();
		closeMenu();
		if(listEfx!=null) GameObject.Destroy(listEfx);
	}
	
	/// <summary>
	/// Supplies a row for one list item from pool 0. It returns null for anything that is not a
	/// HeroContainer and when the pool is empty. A reused row may still show an earlier hero, so
	/// grey state, click listener and hero are all reset. The Contains check keeps a recycled row
	/// from being recorded twice.
	/// </summary>
	protected virtual GameObject transToGameobject(object obj, Queue<GameObject>[] caches,out int cacheIdx)
	{
		cacheIdx = 0;
		if (obj is HeroContainer)
		{
			cacheIdx = 0;
			Queue<GameObject> cache = caches[cacheIdx];
			if (cache.Count > 0)
			{
				GameObject result = cache.Dequeue();
				HeroContainer hc = (HeroContainer)obj;
				result.GetComponent<HeroHeadComponent>().setGrey(false);
				result.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
				
				result.GetComponent<HeroHeadComponent>().setHero(hc);
				if(!listHeroBtn.Contains(result))
				{
					listHeroBtn.Add(result);
				}
				return result;
				
			}
		}
		return null;
	}
	protected virtual void OnSortClick(object arg)
	{
		List<int> filters=new List<int>();
		
		// The pop-up reads its arguments by position: filter list (empty here), done callback,
		// then 0.
		List<object> args = new List<object>();
		args.Add(filters);
		args.Add(new OnEvent(OnSortDoneClick));
		args.Add(0);

#pragma warning disable 108
		// HeroSortMgr is kept so closeMenu can close the sort pop-up with the list.
		HeroSortMgr=(PopHeroSortManager)MainUIManager.getInstence().createPopWindows ("prefabs/menucontrol/heroSortMenuControl", args, false, false);
#pragma warning restore 108
	}
	
	protected virtual void OnSortDoneClick(object arg)
	{
 	}
	protected virtual void heroLongpressClick( object arg )
	{
	}
	
	protected virtual void heroButtonClick( object arg )
	{
		// Null items and heroes with a HeroID of zero or less are ignored.
		if(arg==null) return;
		HeroContainer heroContainer=(HeroContainer)arg;
		if(heroContainer.Hero.HeroID<=0) return;
		
		menuHeroInfo3DByContainer(heroContainer, windowBG);
	}
	
	//menuHeroInfo3D
	protected virtual void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
	{
		// Positional arguments for the info window: hero, background, null, and false; the
		// material picker passes true in the last slot.
		List<object> args = new List<object>();
		args.Add(heroContainer);
		args.Add(menubg);
		args.Add(null);
		args.Add(false);
		MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroInfoControl", args );
	}
	protected virtual void closeMenu()
	{
		if(listEfx!=null) GameObject.Destroy(listEfx);
		// Clears click, long-press and hero on each recorded row, so pooled rows keep no handlers
		// or heroes from this screen.
		foreach(GameObject ob in listHeroBtn)
		{
			ob.GetComponent<HeroHeadComponent>().setLongPressListener(null);
			ob.GetComponent<HeroHeadComponent>().setClickListener(null);
			ob.GetComponent<HeroHeadComponent>().setHero(null);
		}
		listHeroBtn.Clear();
		
		// The sort pop-up, panel and list are closed only if they were created.
		if( HeroSortMgr!=null ) HeroSortMgr.close(null);
		
		if(panelMenu!=null)
		{
			panelMenu.close();
			
		}
		if(menu!=null) menu.close();

	}
	
	protected virtual void onInfoClick(object arg)
	{
		closeOnly(null);
		// The next window gets the caller's background only when one was borrowed; otherwise it
		// gets null.
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroInfoMenuControl",null);
		}
		else{
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroInfoMenuControl",windowBG);
		}
	}
	
	protected virtual void onSellClick(object arg)
	{
		closeOnly(null);
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroSellMenuControl",null);
		}
		else{
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroSellMenuControl",windowBG);
		}
	}
	
	protected virtual void onGalleryClick(object arg)
	{//客户端HeroPedia
		closeOnly(null);
		if(!isHasBG) {
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroDexMenuControl",null);
		}
		else{
			MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroDexMenuControl",windowBG);
		}
	}
}
#endregion

#region HeroMergeListManager
/// <summary>
/// Single-choice picker. open expects an object array of merge hero, selection callback and
/// background. A tap sends the chosen container to the callback and closes the screen. A long press
/// opens the hero info window through the base click handler.
/// </summary>
public class HeroMergeListManager : HeroListManager
{
	protected HeroContainer mergeHero;
	protected OnEvent heroSelectClick;
	
	/// <summary>
	/// This override sets neither ListLoaded nor needRefresh, so Update never calls initData for
	/// this class.
	/// </summary>
	protected override void onInstantiated(GameObject window)
	{
		this.window = window;
		if(this.window!=null)
		{
			this.window.transform.localPosition=new Vector3(80f,-100f,0f);
			menu = this.window.GetComponent<HeroList>();
			
			RecycleList heroList=window.GetComponentInChildren<RecycleList>();
			heroList.setTransformFunction( new CacheSelector(transToGameobject) );
			this.heroList = heroList;
			listHeroBtn=new List<GameObject>();
			
			
			// FindAll builds a new list holding only heroes of type Hero, so the cached player
			// list is not changed.
			HeroSortedList = LocalCache.Gamer.HeroList.FindAll(h=>h.Hero.Data.Type==HeroType.Hero);
			
			this.heroList.setContent( HeroSortedList);
			addEfx();
		}
	}
	
	/// <summary>
	/// A non-null argument must be an object array of at least three entries, or the cast or
	/// indexing throws. Null entries leave the earlier field values.
	/// </summary>
	protected override void openList( object arg )
	{
		GameObject bg=null;
		if(arg!=null)
		{
			object[] args=(object[])arg;
			if(args[0]!=null)
			{
				mergeHero=(HeroContainer)args[0];
			}
			if(args[1]!=null)
			{
				heroSelectClick=(OnEvent)args[1];
			}
			if(args[2]!=null)
			{
				bg=(GameObject)args[2];
			}
		}
		// Only the background reaches the base, which then opens or reuses it as usual.
		base.openList(bg);
	}
	protected override GameObject transToGameobject(object obj, Queue<GameObject>[] caches,out int cacheIdx)
	{
		cacheIdx = 0;
		if (obj is HeroContainer)
		{
			cacheIdx = 0;
			Queue<GameObject> cache = caches[cacheIdx];
			if (cache.Count > 0)
			{
				GameObject result = cache.Dequeue();
				HeroContainer hc = (HeroContainer)obj;
				result.GetComponent<HeroHeadComponent>().setHero(hc);
				result.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
				// Long press is routed to heroInfoClick, which runs the base click handler and so
				// opens the info window.
				result.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
				if(!listHeroBtn.Contains(result))
				{
					listHeroBtn.Add(result);
				}
				return result;
			}
		}
		return null;
	}
	
	protected void heroInfoClick( object arg )
	{
		base.heroButtonClick(arg);
	}
	protected override void heroButtonClick( object arg )
	{
		// The tapped container goes to the caller unchecked, then the picker closes even if there
		// is no callback.
		if(heroSelectClick!=null) heroSelectClick(arg);
		close(null);
	}
}
#endregion

#region HeroMergeMatListManager
/// <summary>
/// Multi-select picker for material heroes. open takes merge hero, current selection, callback and
/// background. The merge hero and heroes in any formation are greyed and cannot be tapped. Tabs
/// filter the list, and confirm returns the selection.
/// </summary>
public class HeroMergeMatListManager : NUIManager
{
	
	protected const string UI_PREFAB = "heroList";
	protected const string BG_PREFAB = "UIFullBG";
	protected const string PANEL_PREFAB = "UIMatHeroList";
	
	protected HeroList menu;
	protected UIHeroGalleryList panelMenu;
	protected RecycleList heroList;
	protected GameObject window;
	protected GameObject windowPanel;
	protected GameObject windowBG;
	
	protected List<GameObject> listHeroBtn;
	
	protected List<HeroContainer> heroMatList;
	protected HeroContainer mergeHero;
	protected OnEvent heroMatSelect;
	
	protected PopHeroSortManager HeroSortMgr;
	
	/// <summary>
	/// Tab index as sent by the panel: 0 all, 1 to 3 Hero-type heroes by prime type, 4 non-Hero
	/// types.
	/// </summary>
	private int currentTabIndex = TAB_ALL;
	
	private static readonly int TAB_ALL = 0;
	
	private static readonly int TAB_LI = 1;
	
	private static readonly int TAB_MING = 2;
	
	private static readonly int TAB_ZHI = 3;
	
	private static readonly int TAB_MAT = 4;
	
	protected List<HeroContainer> HeroSortedList;
	protected RecycleListPosition lastPos;
	
	/// <summary>
	/// Set from the sort pop-up; COUNTRY makes rows show the nation.
	/// </summary>
	private HeroSortType sortType = HeroSortType.STARLEVEL;
	
	protected void onOpenCompleted( GameObject go )
	{
		
	}
	
	 
	protected virtual void onInstantiated(GameObject window)
	{
		this.window = window;
		if(this.window!=null)
		{
			this.window.transform.localPosition=new Vector3(-51f,-55f,0f);
			menu = this.window.GetComponent<HeroList>();
			refreshHeroList();
		}
	}

    protected virtual List<HeroContainer> getHeroList()
    {
        // ToList copies the cached list, so the tab filters below never change the player's list.
        return LocalCache.Gamer.HeroList.ToList();
    }

    protected void refreshHeroList()
    {
        RecycleList heroList = window.GetComponentInChildren<RecycleList>();

        listHeroBtn = new List<GameObject>();
        HeroSortedList = getHeroList();
        heroList.setTransformFunction(new CacheSelector(transToGameobject));

        // Only indices 1 to 4 filter; index 0, or any other value, shows every hero.
        if (currentTabIndex == TAB_LI)
        {
            HeroSortedList = HeroSortedList.FindAll((h) => h.Hero.Mob.PrimeType == PrimeType.Strength && h.Hero.Data.Type == HeroType.Hero).ToList();
        }
        else if (currentTabIndex == TAB_MING)
        {
            HeroSortedList = HeroSortedList.FindAll((h) => h.Hero.Mob.PrimeType == PrimeType.Agility && h.Hero.Data.Type == HeroType.Hero).ToList();
        }
        else if (currentTabIndex == TAB_ZHI)
        {
            HeroSortedList = HeroSortedList.FindAll((h) => h.Hero.Mob.PrimeType == PrimeType.Intelligence && h.Hero.Data.Type == HeroType.Hero).ToList();
        }
        else if (currentTabIndex == TAB_MAT)
        {
            HeroSortedList = HeroSortedList.FindAll((h) => h.Hero.Data.Type != HeroType.Hero).ToList();
        }

        this.heroList = heroList;
        this.heroList.setContent(HeroSortedList);

        // Restores the saved scroll position; showTab clears it so a new tab starts from the
        // list's default position.
        if (lastPos != null)
        {
            this.heroList.SetPosition(lastPos);
        }
    }
	
	protected void onPanelInstantiated(GameObject window)
	{

		windowPanel = window;
		if(windowPanel!=null)
		{
			panelMenu=windowPanel.GetComponent<UIHeroGalleryList>();
			panelMenu.registerConfirmClick(onConfirmClick);
			panelMenu.registerSortClick(OnSortClick);//物品排序菜单
			panelMenu.registerCloseClick(close);
			panelMenu.registerTabButton(onTabClick);
			// Shows the stored tab on the panel, so a reopen keeps the tab the player last chose.
			panelMenu.showTab(currentTabIndex);
		}
	}
	
	protected void onBgInstantiated(GameObject windowBG)
	{
		this.windowBG=windowBG;
		if(this.windowBG!=null)
		{
			UIFullBGMenu bgMenu=this.windowBG.GetComponent<UIFullBGMenu>();
			GameManager.getInstance().pauseMainCamera();
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
			UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
		}
	}
	
	public override void open(object arg)
	{
		openList(arg);
	}
	
	protected virtual void openList( object arg )
	{
		GameObject bg=null;
		// Defaults used when the argument or an entry is null: an empty selection and no merge
		// hero.
		heroMatList=new List<HeroContainer>();
		mergeHero=null;
		if(arg!=null)
		{
			object[] args=(object[])arg;
			if(args[0]!=null)
			{
				mergeHero=(HeroContainer)args[0];
			}
			if(args[1]!=null)
			{
				// The caller's list is kept by reference, so taps below add to and remove from
				// that same list.
				heroMatList=(List<HeroContainer>)args[1];
			}
			if(args[2]!=null)
			{
				heroMatSelect=(OnEvent)args[2];
			}
			if(args[3]!=null)
			{
				bg=(GameObject)args[3];
			}
		}
		// The player's cached hero list is reordered by level before any row is built.
		HeroHelper.SortHeroList(LocalCache.Gamer, HeroSortType.LEVEL, false);
		windowBG=bg;
		if(windowBG==null)
		{
			// With no borrowed background, list, background and panel open in one call, with
			// callbacks in matching order; onBgInstantiated here opens nothing further.
			UIManager.getInstance().openUI(new string[3] {UI_PREFAB,BG_PREFAB,PANEL_PREFAB}, new OnOpenComplete( onOpenCompleted ), new OnInstantiateOver[3] { onInstantiated, onBgInstantiated, onPanelInstantiated }, anchor, true );
			
		}
		else
		{
			isHasBG=true;
			// A borrowed background goes through reopen, which opens the list and panel
			// separately.
			reopen(windowBG);
		}
	}
	
	public override void reopen( object arg )
	{
		reopenList(arg);
	}
	
	protected void reopenList( object arg )
	{
		if(windowBG!=null)
		{
			onBgInstantiated(windowBG);
			UIManager.getInstance().openUI(new string[2]{UI_PREFAB,PANEL_PREFAB}, new OnOpenComplete( onOpenCompleted ), new OnInstantiateOver[2]{ onInstantiated,  onPanelInstantiated }, anchor, true );
		}
	}

	protected virtual void destoryList( object arg )
	{
		closeMenu();
		if(!isHasBG && windowBG!=null)
		{
			UIFullBGMenu bgMenu= windowBG.GetComponent<UIFullBGMenu>();
			bgMenu.close();
		}
		GameManager.getInstance().restoreMainCamera();
		UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
		UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
		
		if (gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
	}
	
	public override void destory(object arg)
	{
		destoryList(arg);
	}
	
	public override void hide(object arg)
	{
		closeMenu();
	}
	
	protected void closeMenu()
	{
		foreach(GameObject ob in listHeroBtn)
		{
			ob.GetComponent<HeroHeadComponent>().setClickListener(null);
			ob.GetComponent<HeroHeadComponent>().setHero(null);
		}
		listHeroBtn.Clear();
		
		if( HeroSortMgr!=null ) HeroSortMgr.close(null);
		
		if(panelMenu!=null)
		{
			panelMenu.close();
		}
		
		if(menu!=null) menu.close();
		
	}

	protected virtual GameObject transToGameobject(object obj, Queue<GameObject>[] caches,out int cacheIdx)
	{
		cacheIdx = 0;
		if (obj is HeroContainer)
		{
			cacheIdx = 0;
			Queue<GameObject> cache = caches[cacheIdx];
			if (cache.Count > 0)
			{
				GameObject result = cache.Dequeue();
				var hc = (HeroContainer)obj;
				result.GetComponent<HeroHeadComponent>().setHero(hc);
				result.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
				result.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
				if(!listHeroBtn.Contains(result))
				{
					listHeroBtn.Add(result);
				}
				// Selection is set for every row, because a pooled row may have shown another hero
				// before.
				if(heroMatList.Contains(hc))
				{
					result.GetComponent<HeroHeadComponent>().setSelected(true);
				}
				else
				{
					result.GetComponent<HeroHeadComponent>().setSelected(false);
				}
				// The hero being merged cannot be its own material: its row is greyed and loses
				// its click listener.
				if(mergeHero!=null&&mergeHero.Hero.UniqueID==hc.Hero.UniqueID)
				{
					result.GetComponent<HeroHeadComponent>().setGrey(true);
					result.GetComponent<HeroHeadComponent>().setClickListener(null);
				}
				else
				{
					result.GetComponent<HeroHeadComponent>().setGrey(false);
				}
				// Collects every formation group whose hero list holds this hero's unique id.
				var listFrom = LocalCache.Gamer.FormationGroupList.FindAll( f=>CollectionHelper.Has( f.HeroList,he=>he.HeroUniqueID==hc.Hero.UniqueID) );
				if( listFrom.Count > 0 )
				{
					// Negative group numbers sort with key 100. The first group after sorting sets
					// the label: a positive group shows the team text plus its number, zero or
					// negative shows the arena-team text.
					listFrom.Sort(new SortComparator<FormationGroup, int>(q=>q.Group<0?100:q.Group, false));
					if( listFrom[0].Group>0 )
						result.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_FORMATIONTEAM+listFrom[0].Group,Color.green);
					else
						result.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_FORMATIONARENATEAM,Color.green);
					// A hero in any formation is greyed and cannot be tapped, whatever label it
					// got.
					result.GetComponent<HeroHeadComponent>().setGrey(true);
					result.GetComponent<HeroHeadComponent>().setClickListener(null);
				}

                if (sortType == HeroSortType.COUNTRY)
                {
                    result.GetComponent<HeroHeadComponent>().showNation(true);
                }

				return result;
			}
		}
		return null;
	}
	protected void heroInfoClick( object arg )
	{//客户端，长按英雄查看详细信息接口
		if(arg==null) return;
		HeroContainer heroContainer=(HeroContainer)arg;
		if(heroContainer.Hero.Data.HeroID<=0) return;

		menuHeroInfo3DByContainer(heroContainer, windowBG);
	}
	
	//menuHeroInfo3D
	protected void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
	{
		List<object> args = new List<object>();
		args.Add(heroContainer);
		args.Add(menubg);
		args.Add(null);
		args.Add(true);
		MainUIManager.getInstence().pushWindows( "prefabs/menuControl/heroInfoControl", args );
	}
	
	protected void OnSortClick(object arg)
	{
		List<int> filters=new List<int>();
		
		List<object> args = new List<object>();
		args.Add(filters);
		args.Add(new OnEvent(OnSortDoneClick));
		args.Add(0);
		
		HeroSortMgr=(PopHeroSortManager)MainUIManager.getInstence().createPopWindows ("prefabs/menucontrol/heroSortMenuControl", args, false, false);
	}
	
	protected void OnSortDoneClick(object arg)
	{
		if(arg!=null)
		{
			// The pop-up sends the sort type as a numeric string; text that is not a number throws
			// FormatException from int.Parse.
			int way=int.Parse((string)arg);
			sortType = (HeroSortType)way;
			HeroHelper.SortHeroList(LocalCache.Gamer, sortType, true);
			// Rebuilding through onInstantiated rereads the resorted list and keeps the current
			// tab filter.
			onInstantiated(window);
		}
	}

	protected void onConfirmClick(object arg)
	{//客户端，英雄培养选择素材界面英雄列表页签英雄的click按钮事件
		// Hands back the same list the taps edited, which may be the caller's own list.
		if(heroMatSelect!=null) heroMatSelect(heroMatList);
		close(null);
	}
	
	protected void onTabClick(object arg)
	{
		if(arg!=null)
		{
			int type=int.Parse((string)arg);
			// Tapping the current tab does nothing, so its scroll position is kept.
			if(type==currentTabIndex)return;

			currentTabIndex=type;
			showTab();
		}
	}
	
	private void showTab()
	{
		panelMenu.showTab(currentTabIndex);
		lastPos=null;
		refreshHeroList();
	}
	
	/// <summary>
	/// Toggles one hero in the selection. Heroes with a HeroID of zero or less and the merge hero
	/// are ignored. The row is found by matching the hero it shows. With four selected, a new tap
	/// adds a fifth. With five selected, a tap on an unselected hero returns unchanged, while a tap
	/// on a selected one removes it, leaving four.
	/// </summary>
	protected virtual void heroButtonClick( object arg )
	{
		if(arg==null) return;
		var heroContainer=(HeroContainer)arg;

		if(heroContainer.Hero.HeroID<=0) return;
		if(mergeHero!=null&&mergeHero.Hero.UniqueID==heroContainer.Hero.UniqueID)return;
		GameObject target=listHeroBtn.Find(h=>h.GetComponent<HeroHeadComponent>().getHero()==heroContainer);
		if(heroMatList.Contains(heroContainer))
		{
			heroMatList.Remove(heroContainer);
			target.GetComponent<HeroHeadComponent>().setSelected(false);
		}
		else
		{
			if(heroMatList.Count>=5)
			{
				return;
			}
			target.GetComponent<HeroHeadComponent>().setSelected(true);
			heroMatList.Add(heroContainer);
		}
		
	}
}

#endregion
