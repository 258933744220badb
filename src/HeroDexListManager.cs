/*
 * Shows a gallery of every hero source with a dex index above zero, sorted by that index, as
 * recycled hero head buttons that open a hero info window. Opening runs in stages. openList opens
 * the full-screen background or reuses one passed in. onBgInstantiated pauses the main camera,
 * hides the other bar and schedules openMain, which loads the list and button panel whose
 * callbacks fill and wire them. hide stores the scroll position for the next onInstantiated, and
 * destoryList reverses the camera and bar changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using model;
using model.hero;
using COTK;
using ui;
using utils;

public class HeroDexListManager : NUIManager
{
    protected const string UI_PREFAB = "heroList";
    protected const string BG_PREFAB = "UIFullBG";
	protected const string PANEL_PREFAB = "UIHeroGalleryListPanel";
	
	
    protected HeroList menu;
    protected UIHeroGalleryList panelMenu;
    protected RecycleList heroList;
    protected GameObject window;
	protected GameObject windowPanel;
    protected GameObject windowBG;

    /// <summary>
    /// Every head button handed out by transToGameobject, kept so closeMenu can detach its listener
    /// and hero. onInstantiated recreates it empty.
    /// </summary>
    protected List<GameObject> listHeroBtn;

    private HeroDex heroDex;
	
    private TweenPosition listEfx = null;
    /// <summary>
    /// Scroll position saved by hide. When it is set, onInstantiated restores it instead of calling
    /// addEfx.
    /// </summary>
    protected RecycleListPosition lastPos = null;

    protected virtual void onOpenCompleted(GameObject go)
    {
    }

    /// <summary>
    /// Runs once the list prefab exists. It binds transToGameobject as the recycle list's item
    /// factory, then feeds the list one hero container per gallery entry.
    /// </summary>
    protected virtual void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            this.window.transform.localPosition = new Vector3(80f, -100f, 0f);
            menu = window.GetComponent<HeroList>();
			RecycleList li =  window.GetComponentInChildren<RecycleList>();
            li.setTransformFunction(this.transToGameobject);
			heroList = li;
 			listHeroBtn = new List<GameObject>();
 
            List<HeroContainer> content = new List<HeroContainer>();
            List<HeroSource> li2 = (List<HeroSource>)DrasaNia.Framework.SourceCache<HeroSource>.GetSourceList();
            li2.Sort(new COTK.Utils.SortComparator<HeroSource, int>(delegate(HeroSource source) { return source.DexIndex; }, false));
            List<HeroSource> li3 = new List<HeroSource>(li2);
            // Keeps only sources whose DexIndex is above zero. The loop then builds a fresh hero
            // container from each remaining source's HeroID.
            li3 = (li3.FindAll(delegate(HeroSource u) { return u.DexIndex > 0; })).ToList();
            foreach (HeroSource u in li3)
            {
                if (u.DexIndex > -1)
                {
                    HeroContainer h = HeroUtils.convertToHeroContainer(u.HeroID, 0, 0, null, 0);
                    content.Add(h);
                }
            }
            heroList.setContent(content);
			
            if (lastPos != null)
            {
                heroList.SetPosition(lastPos);
            }
			 
            else
            {
                addEfx();
            }
        }
    }

    protected void addEfx()
    {
        
    }

	
	/// <summary>
	/// Wires the panel's info, sell, sort and close buttons. The close button calls this manager's
	/// close.
	/// </summary>
	protected virtual void onPanelInstantiated(GameObject window)
    {
        this.windowPanel = window;
        if (this.windowPanel != null)
        {
            panelMenu = windowPanel.GetComponent<UIHeroGalleryList>();
            panelMenu.transform.localPosition = new Vector3(0f,0f,0f);
            panelMenu.registerInfoClick(this.onInfoClick);
            panelMenu.registerSellClick(this.onSellClick);
			panelMenu.registerSortClick(this.OnSortClick);
			panelMenu.registerCloseClick(this.close);
        }
    }
	

    /// <summary>
    /// Runs for a newly opened background, for one passed in by the caller, and again from
    /// reopenList. Each run pauses the main camera and hides the other bar, which destoryList
    /// undoes.
    /// </summary>
    protected void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIFullBGMenu fullbg = this.windowBG.GetComponent<UIFullBGMenu>();
            model.GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            // Invoke with zero delay defers openMain through Unity's scheduler instead of calling
            // it inside this callback.
            Invoke("openMain", 0.0f);
        }
    }

    private void openMain()
    {
		UIManager.getInstance().openUI(new string[] { UI_PREFAB, PANEL_PREFAB }, this.onOpenCompleted,
                                                new OnInstantiateOver[] { this.onInstantiated, this.onPanelInstantiated }, anchor, true);
		}

    /// <summary>
    /// A non-null argument must be a GameObject background. isHasBG then marks that background as
    /// borrowed, so destoryList leaves it open and the info, sell and gallery buttons pass it on to
    /// the next window.
    /// </summary>
    protected virtual void openList(System.Object arg)
    {
        heroDex = UIDataManager.getInstance().getHeroDex();

        GameObject bg = null;
        if (arg != null)
        {
            bg = (GameObject)arg;
        }

        windowBG = bg;
        if (windowBG == null)
        {
            UIManager.getInstance().openUI(new string[] { BG_PREFAB }, this.onOpenCompleted,
                new OnInstantiateOver[] { this.onBgInstantiated }, anchor, true);
        }
        else
        {
            isHasBG = true;
            this.onBgInstantiated(windowBG);
        }
    }

    public override void open(System.Object arg)
    {
        this.openList(arg);
    }

    /// <summary>
    /// Does nothing when no background has been set.
    /// </summary>
    protected virtual void reopenList(System.Object arg)
    {
        if (windowBG != null)
            this.onBgInstantiated(windowBG);
    }

    public override void reopen(System.Object arg)
    {
        this.reopenList(arg);
    }

    protected virtual void destoryList(System.Object arg)
    {
        this.closeMenu();
        model.GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);

        // Closes the background only when this manager opened it. A borrowed background stays open
        // for the window that lent it.
        if (!isHasBG && windowBG != null)
        {
            UIFullBGMenu fullbg = windowBG.GetComponent<UIFullBGMenu>();
            fullbg.close();
        }
        if (base.gameObject != null)
            Destroy(base.gameObject);
    }

    public override void destory(System.Object arg)
    {
        this.destoryList(arg);
    }

	
    public override void hide(System.Object arg)
    {
        // The position is saved before closeMenu runs, so reopening returns to the same scroll
        // point through onInstantiated.
        lastPos = this.heroList.GetCurrentPosition();
        this.closeMenu();
        if (listEfx != null)
            Destroy(listEfx);
    }
    

    #region dataView
    /// <summary>
    /// Item factory for the recycle list. For a HeroContainer it takes a pooled button from cache
    /// slot 0, clears the grey state, points both click and long press at heroButtonClick and binds
    /// the hero. It returns null when the object is not a HeroContainer or the pool is empty, and
    /// the cache index is always 0.
    /// </summary>
    protected virtual GameObject transToGameobject(System.Object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[0];
            if (cache.Count > 0)
            {
                GameObject itemBtn = cache.Dequeue();
                HeroContainer h = (HeroContainer)obj;
                
                itemBtn.GetComponent<HeroHeadComponent>().setGrey(false);
                itemBtn.GetComponent<HeroHeadComponent>().setClickListener(this.heroButtonClick);
                itemBtn.GetComponent<HeroHeadComponent>().setLongPressListener(this.heroButtonClick); // 长按响应
                itemBtn.GetComponent<HeroHeadComponent>().setHero(h);
				// Shows the dex number in the level label: a DexIndex of 12 gives "No.12".
				itemBtn.GetComponent<HeroHeadComponent>().levelInfo.GetComponent<UILabel>().text = string.Format("No.{0}",h.Hero.Data.DexIndex.ToString());
                // Buttons return through the pool and are handed out again, so this check keeps
                // each one in listHeroBtn only once.
                if (!listHeroBtn.Contains(itemBtn))
                {
                    listHeroBtn.Add(itemBtn);
                }

                return itemBtn;
            }
        }
        return null;
    }
    #endregion

	private void OnEquipGalleryClick(System.Object arg)
    {
        this.closeMenu();
        panelMenu = null;

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipGalleryListMenuControl", windowBG);

    }
	private void OnSortClick(System.Object arg)
    {
    }

    protected virtual void heroLongpressClick(System.Object arg)
    {
    }

    /// <summary>
    /// Ignores a null argument and any hero whose HeroID is zero or below. Otherwise it opens the
    /// info window over the current background.
    /// </summary>
    protected virtual void heroButtonClick(System.Object arg)
    {
        if (arg == null)
        {
            return;
        }

        HeroContainer h = (HeroContainer)arg;
        if (h.Hero.Data.HeroID <= 0)
        {
            return;
        }

        menuHeroInfo3DByContainer(h, windowBG);
    }

    /// <summary>
    /// Pushes the hero info window with four arguments in this order: the container, the
    /// background, null and true.
    /// </summary>
    protected void menuHeroInfo3DByContainer(HeroContainer heroContainer, GameObject menubg)
    {
        List<System.Object> obj = new List<System.Object>();
        obj.Add(heroContainer);
        obj.Add(menubg);
        obj.Add(null);
        obj.Add(true); // 查看英雄信息;

        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", obj);      
    }
    /// <summary>
    /// Teardown shared by hide and destoryList. It detaches the click listener and hero from every
    /// listed button, empties the list, then closes the panel and list menus if they exist.
    /// </summary>
    protected virtual void closeMenu()
    {
        if (listEfx != null)
        {
            Destroy(listEfx);
        }

        foreach (GameObject go in listHeroBtn)
        {
            go.GetComponent<HeroHeadComponent>().setClickListener(null);
			go.GetComponent<HeroHeadComponent>().setHero(null);
        }
        listHeroBtn.Clear();
        if(panelMenu != null)
        panelMenu.close();
        if (menu != null)
            menu.close();
    }

    /// <summary>
    /// The info, sell and gallery handlers share one pattern. They call closeOnly, then push the
    /// target window, passing windowBG only when the background was borrowed and null when this
    /// manager created it.
    /// </summary>
    protected void onInfoClick(System.Object arg)
    {
        // 第二步打开英雄信息
        closeOnly(null);
        if (!isHasBG)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", null);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", windowBG);
        }
    }

    protected void onSellClick(System.Object arg)
    {
        closeOnly(null);
        if (!isHasBG)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroSellMenuControl", null);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroSellMenuControl", windowBG);
        }
    }
    protected void onGalleryClick(System.Object arg)
    {
        closeOnly(null);

        if (!isHasBG)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroDexMenuControl", null);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroDexMenuControl", windowBG);
        }
    }
}
