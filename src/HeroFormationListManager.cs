/*
 * Lets the player pick a hero for one formation slot, given by a line index and a column, from a
 * scrolling list of the player's heroes, then hands the edited formation back through close.
 * openList reads the arguments and opens or reuses a full-screen background. onBgInstantiated then
 * queues openMain, which opens the list and control panel prefabs. Their callbacks call
 * refreshHeroList, which filters and orders the heroes and feeds the RecycleList. The list builds
 * each row through transToGameobject. closeMenu detaches every row handed out, and hide keeps the
 * scroll position in lastPos so a later reopen can restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model;
using model.hero;

using ui;
using CYMEZO.Game;
using CYMEZO.UIData;

public class HeroFormationListManager : NUIManager
{
    protected const string UI_PREFAB = "heroList";
    protected const string BG_PREFAB = "UIFullBG";
    protected const string PANEL_PREFAB = "UIHeroFormationList";
    protected HeroList menu;
    protected UIHeroGalleryList panelMenu;
    protected RecycleList heroList;
    protected GameObject window;

    protected GameObject windowPanel;

    protected GameObject windowBG;
    /// <summary>
    /// Every row element transToGameobject has handed out, with no duplicates, so closeMenu can
    /// clear its listeners and hero before the list is closed.
    /// </summary>
    protected List<GameObject> listHeroBtn;
    protected HeroContainer selectHero;
    protected OnEvent heroMatSelect;
    protected PopHeroSortManager HeroSortMgr;
    /// <summary>
    /// Column of the slot being edited; together with wayType it is matched against
    /// FormationHero.Column and LineIndex.
    /// </summary>
    protected int idx;
    protected int wayType;
    /// <summary>
    /// The formation list received in open's arguments; heroButtonClick edits this same list object
    /// in place and passes it to close.
    /// </summary>
    protected List<FormationHero> formation;
    protected TweenPosition listEfx;
    protected List<HeroContainer> HeroSortedList;
    /// <summary>
    /// Unique ID of the hero already in the slot being edited, found in openList; that hero stays
    /// selectable and is not greyed as busy.
    /// </summary>
    protected Guid selectHeroID;
    protected String selectHeroName = String.Empty;
	
    /// <summary>
    /// Tab indexes as parsed from the panel's tab button arguments; TAB_MAT is also used to index
    /// panelMenu.tabButton.
    /// </summary>
    static protected readonly int TAB_ALL = 0;
    static protected readonly int TAB_LI = 1;
    static protected readonly int TAB_MING = 2;
    static protected readonly int TAB_ZHI = 3;
    static protected readonly int TAB_MAT = 4;
    protected int currentTabIndex = TAB_ALL;

    protected HeroSortType sortType = HeroSortType.STARLEVEL;
    protected bool needRefresh = false;
    protected void onOpenCompleted(GameObject go)
    {
        
    }

    /// <summary>
    /// Besides being the list prefab's open callback, OnSortDoneClick calls this again to rebuild
    /// the list after a sort change.
    /// </summary>
    protected void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            this.window.transform.localPosition = new Vector3(-51, -55, 0);

            menu = this.window.GetComponent<HeroList>();
            // The panel may come after the list; onPanelInstantiated then refreshes it.
            if (panelMenu != null) refreshHeroList();
        }
    }
    protected bool MenuLoaded = false;
    protected bool ListLoaded = false;

    /// <summary>
    /// Scroll position saved by hide and restored after the next refresh; showTab clears it so a
    /// new tab is not shown at the old offset.
    /// </summary>
    protected RecycleListPosition lastPos = null;
    /// <summary>
    /// Rebuilds HeroSortedList from the player's heroes of type Hero, moves the ones in the
    /// formation to the front, applies the tab filter, then gives the result to the RecycleList. It
    /// needs both window and panelMenu to be set.
    /// </summary>
    protected virtual void refreshHeroList()
    {
		if (!panelMenu.btnSort.active) {
			panelMenu.btnSort.SetActive(true);
		}

		if(panelMenu.tabButton[TAB_MAT].active) {
			panelMenu.tabButton[TAB_MAT].SetActive(false);
		}

        RecycleList list = window.GetComponentInChildren<RecycleList>();

        listHeroBtn = new List<GameObject>();
        HeroSortedList  = LocalCache.Gamer.HeroList.FindAll(h => h.Hero.Data.Type == HeroType.Hero);

        list.setTransformFunction(transToGameobject);
		// The two Where passes keep the player's list order within each group. For example, heroes
		// [A, B, C] with only C in the formation become [C, A, B].
		if(formation.Count > 0) {

            List<HeroContainer> orderHeroList = new List<HeroContainer>();
            orderHeroList.AddRange(HeroSortedList.Where<HeroContainer>(h => formation.Find(f => f.HeroUniqueID == h.Hero.UniqueID) != null));
			orderHeroList.AddRange(HeroSortedList.Where<HeroContainer>(h=>formation.Find(f=>f.HeroUniqueID == h.Hero.UniqueID) == null));
            HeroSortedList = orderHeroList;
		}

        // Each attribute tab keeps only heroes whose Mob.PrimeType matches; TAB_ALL leaves the
        // list unfiltered.
        if (currentTabIndex == TAB_LI)
        {
            HeroSortedList = HeroSortedList.FindAll(h => h.Hero.Mob.PrimeType == PrimeType.Strength && h.Hero.Data.Type == HeroType.Hero).ToList<HeroContainer>();
        }
        else if (currentTabIndex == TAB_MING)
        {
            HeroSortedList = HeroSortedList.FindAll(h => h.Hero.Mob.PrimeType == PrimeType.Agility 
                && h.Hero.Data.Type == HeroType.Hero).ToList<HeroContainer>();
        }
        else if (currentTabIndex == TAB_ZHI)
        {
            HeroSortedList = HeroSortedList.FindAll(h => h.Hero.Mob.PrimeType == PrimeType.Intelligence
                && h.Hero.Data.Type == HeroType.Hero).ToList<HeroContainer>();
        }
        else if (currentTabIndex == TAB_MAT)
        {
            HeroSortedList = HeroSortedList.FindAll(h => h.Hero.Data.Type != HeroType.Hero).ToList<HeroContainer>();
        }

        heroList = list;

        heroList.setContent<HeroContainer>(HeroSortedList);

        // Restoring lastPos after setContent returns a reopened list to where the player left it.
        if (lastPos != null)
        {
            heroList.SetPosition(lastPos);
        }
    }

    /// <summary>
    /// Hooks the panel's sort, close and tab buttons to this manager and shows the current tab
    /// before the list is refreshed.
    /// </summary>
    protected void onPanelInstantiated(GameObject window)
    {

        windowPanel = window;
        if (windowPanel != null)
        {
            panelMenu = windowPanel.GetComponent<UIHeroGalleryList>();

            panelMenu.registerSortClick(OnSortClick);
            panelMenu.registerCloseClick(close);

            panelMenu.registerTabButton(onTabClick);

            panelMenu.showTab(currentTabIndex);
            if (window != null) refreshHeroList();
        }
    }

   
    /// <summary>
    /// Runs for a newly opened background and also again from reopenList. It pauses the main
    /// camera, hides the main menu's other and head bars, and queues openMain, which destoryList
    /// later undoes.
    /// </summary>
    protected void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {

            UIFullBGMenu ui = this.windowBG.GetComponent<UIFullBGMenu>();
            GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);

            // A delay of zero still defers openMain to a later frame, so the list and panel open
            // after this callback has returned.
            Invoke("openMain", 0);
            
        }
    }
    

    protected virtual void openMain()
    {
        // The list and the panel are opened together; refreshHeroList, which uses panelMenu, runs
        // once both are in.
        string[] menulist = { UI_PREFAB, PANEL_PREFAB };
        OnInstantiateOver[] callbacks = { onInstantiated, onPanelInstantiated };
        UIManager.getInstance().openUI(menulist, onOpenCompleted, callbacks, anchor, true);
        

    }

    public override void open(object arg)
    {
        openList(arg);
    }

    public override void reopen(object arg)
    {
        reopenList(arg);
    }
    /// <summary>
    /// Reopens the list and panel over the background kept from the first open; nothing happens if
    /// no background was recorded.
    /// </summary>
    protected void reopenList(object arg)
    {
        if (windowBG != null)
        {
            onBgInstantiated(windowBG);
            
       }
       
        
    }

    /// <summary>
    /// Saves the scroll position before closeMenu closes the list, so a reopen can restore it.
    /// </summary>
    public override void hide(object arg)
    {
        lastPos = heroList.GetCurrentPosition();
        closeMenu();
        if (listEfx != null)
        {
            GameObject.Destroy(listEfx);
        }
    }

    /// <summary>
    /// Expects an object array of slot line, slot column, formation list and an optional
    /// background; null entries keep the field's previous value.
    /// </summary>
    protected virtual void openList(object arg)
    {
        GameObject bg = null;
        if(arg != null)
        {
            object[] args = (object[])arg;
            if(args[0] != null)
            {
                wayType = (int)args[0];
            }
            if (args[1] != null)
            {
                idx = (int)args[1];
            }
            if (args[2] != null)
            {
                formation = (List<FormationHero>)args[2];
            }
            if (args[3] != null)
            {
                bg = (GameObject)args[3];
            }
        }
        // Looks up the formation entry for the target slot to learn which hero currently fills it.
        foreach(FormationHero f in formation)
        {
            if(f.LineIndex == wayType && f.Column == idx)
            {
                selectHeroID = f.HeroUniqueID;
                selectHeroName = HeroHelper.GetHero(LocalCache.Gamer, selectHeroID).Hero.Data.Name;
                break;
            }
        }

        windowBG = bg;
        // A caller's background is reused and marked with isHasBG, so destoryList leaves it open.
        // Otherwise this manager opens its own.
        if (windowBG == null)
       {
            string[] menulist1 = { BG_PREFAB };
            OnInstantiateOver[] callbacks1 = { onBgInstantiated };
            UIManager.getInstance().openUI(menulist1, onOpenCompleted, callbacks1, anchor, true);
        }
       else
       {
			isHasBG = true;
			onBgInstantiated(windowBG);
		}
	}
	/// <summary>
	/// Item factory for the RecycleList. It takes a pooled element from caches[0] and sets it up
	/// for the given hero. It returns null when the pool is empty or the item is not a
	/// HeroContainer.
	/// </summary>
	protected virtual GameObject transToGameobject(System.Object obj,Queue<GameObject>[] caches, out int cacheIdx){
		cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[0];
            if (cache.Count > 0)
            {
                GameObject element = cache.Dequeue();
                HeroContainer hc = ((HeroContainer)obj);
                element.GetComponent<HeroHeadComponent>().setHero(hc);
                // A hero that fills another slot of this formation is shown grey and cannot be
                // clicked, though a long press still opens its info.
                if (formation.Find(h=>h.HeroUniqueID == hc.Hero.UniqueID && h.HeroUniqueID != selectHeroID)!= null)
                {
                    element.GetComponent<HeroHeadComponent>().setGrey(true);
                    element.GetComponent<HeroHeadComponent>().setClickListener(null);
                    element.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                    element.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_HEROWORKING, Color.green);
                }
                else if (formation.Find(h => h.HeroUniqueID != selectHeroID && HeroHelper.GetHero(LocalCache.Gamer, h.HeroUniqueID) != null 
                    && HeroHelper.GetHero(LocalCache.Gamer, h.HeroUniqueID).Hero.Data.Name.Equals(hc.Hero.Data.Name)) != null)
                {
                    // A hero whose name matches a hero in another slot is also greyed and
                    // unclickable, with an empty description. This stops the same named hero from
                    // being placed twice.
                    element.GetComponent<HeroHeadComponent>().setGrey(true);
                    element.GetComponent<HeroHeadComponent>().setClickListener(null);
                    element.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                    element.GetComponent<HeroHeadComponent>().setDesc(string.Empty, Color.green);
                }
                else
                {
                    // Every other hero can be chosen. The one already in the edited slot is
                    // labelled as working, so the player sees it is the current choice.
                    element.GetComponent<HeroHeadComponent>().setGrey(false);
                    element.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
                    element.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                    if (hc.Hero.UniqueID == selectHeroID)
                    {
                        element.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_HEROWORKING, Color.green);
                    }
                }
                // The nation badge is shown only while the stored hero sort is by country.
                if (UIDataManager.getInstance().getHeroSort() == HeroSortType.COUNTRY)
                {
                    element.GetComponent<HeroHeadComponent>().showNation(true);
                }
               
                if (!listHeroBtn.Contains(element))
                {
                    listHeroBtn.Add(element);
                }

                return element;
            }
        }
        return null; 
	}
    /// <summary>
    /// Opens the sort popup with an empty id list, OnSortDoneClick as its callback, and 0 as its
    /// third argument.
    /// </summary>
    protected virtual void OnSortClick(object arg)
    {
        List<int> matIdList = new List<int>();


        List<object> args = new List<object>();
        args.Add(matIdList);
        args.Add((OnEvent)OnSortDoneClick);
        args.Add(0);
		this.HeroSortMgr = (PopHeroSortManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/heroSortMenuControl", args, false, false);
    }

    /// <summary>
    /// The popup returns the sort type as a numeric string. The player's hero list is sorted and
    /// the choice stored in UIDataManager, then the visible list is rebuilt from the player's list.
    /// </summary>
    protected virtual void OnSortDoneClick(object arg)
    {
        if ((object)HeroSortedList != null && arg != null )
        {
            int index = int.Parse((string)arg);
            sortType = (HeroSortType)index;
            HeroHelper.SortHeroList(LocalCache.Gamer, sortType, true);
            UIDataManager.getInstance().setHeroSort(sortType);
            onInstantiated(window);

        }
    }
    /// <summary>
    /// Long-press handler; it ignores a null argument and any hero whose HeroID is zero or below,
    /// then opens the 3D hero info window over this background.
    /// </summary>
    protected void heroInfoClick(object arg)
    {
        if (arg == null)
            return;
        HeroContainer heroContainer = (HeroContainer)arg;
        if (heroContainer.Hero.HeroID <= 0)
            return;

        menuHeroInfo3DByContainer(heroContainer, windowBG);
    }
    protected void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
    {
        List<object> args = new List<object>();
        args.Add(heroContainer);
        args.Add(menubg);
        args.Add(null);
        args.Add(true);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", args);
    }

    /// <summary>
    /// Undoes what transToGameobject set on each row and empties listHeroBtn before closing the
    /// sort popup, the panel and the list.
    /// </summary>
    protected virtual void closeMenu()
    {
        if (listEfx != null)
        {
            GameObject.Destroy(listEfx);
        }

        foreach (var item in listHeroBtn)
        {
            item.GetComponent<HeroHeadComponent>().setLongPressListener(null);
            item.GetComponent<HeroHeadComponent>().setClickListener(null);
            item.GetComponent<HeroHeadComponent>().setHero(null);
        }
        listHeroBtn.Clear();

		if (HeroSortMgr != null)
		{
			HeroSortMgr.close(null);
		}
        if (panelMenu != null)
        {
            panelMenu.close();
        }
        if (menu != null)
        {
            menu.close();
        }
	}
    protected virtual void destoryList(object arg)
    {
        closeMenu();

		// Only a background this manager opened is closed here; a background the caller passed in
		// stays with the caller.
		if(isHasBG==false) {
			if (windowBG!=null){
			UIFullBGMenu uiFullBG = windowBG.GetComponent<UIFullBGMenu>();
			uiFullBG.close();
			}
		}
        // Reverses what onBgInstantiated did to the main camera and main menu bars before the
        // manager's own object is destroyed.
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
    /// <summary>
    /// Tab buttons pass their index as a string. Clicking the tab already shown does nothing, which
    /// keeps its scroll position.
    /// </summary>
    protected void onTabClick(object arg)
    {
        if (arg != null)
        {
            int sortIndex = int.Parse((string)arg);
            if (sortIndex == currentTabIndex)
            {
                return;
            }
            currentTabIndex = sortIndex;
            showTab();
        }
    }
    /// <summary>
    /// Changing tabs drops the saved scroll position, so the filtered list starts from its default
    /// position.
    /// </summary>
    private void showTab()
    {
        panelMenu.showTab(currentTabIndex);
        lastPos = null;
        refreshHeroList();
    }
    /// <summary>
    /// Puts the clicked hero into the slot at wayType and idx. It overwrites the entry for that
    /// slot if there is one, or else appends a new entry.
    /// </summary>
    protected void heroButtonClick(object arg)
    {
        HeroContainer heroContainer = (HeroContainer)arg;
        
        bool exit = false;
        foreach(FormationHero f in formation)
        {
            if(f.LineIndex == wayType && f.Column == idx)
            {
                f.HeroUniqueID = heroContainer.Hero.UniqueID;
                exit = true;
                break;
            }
        }
        if(!exit)
        {
            // A new entry is refused once the formation is at capacity. For example, with capacity
            // 5 and 5 entries, clicking a hero for an empty slot leaves the window open and the
            // formation unchanged.
            if(formation.Count >= HeroHelper.GetFormationCapacity(LocalCache.Gamer))
            {
                return;
            }
            FormationHero newF = new FormationHero();
            newF.LineIndex = wayType;
            newF.Column = idx;
            newF.HeroUniqueID = heroContainer.Hero.UniqueID;
            formation.Add(newF);
        }

        // The edited formation goes to close as its argument so the caller can read the result.
        close(formation);
    }
}
