/*
 * Shows a gallery of equipment items: opening either creates a full-screen background or reuses
 * one passed in, then opens the list and its side panel together. The background callback pauses
 * the main camera, hides the other menu bars and schedules the list opening. The list callback
 * builds one sample item per equip source near the player's level and hands them, sorted by item
 * ID, to a recycling list. Row objects are tracked in listEquipBtn so that closing, or picking a
 * class, can detach their listeners and items.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using DrasaNia;
using DrasaNia.Framework;
using CYMEZO.Game;
using CYMEZO;
using CYMEZO.UIData;
using CYMEZO.Utils;
using COTK.Utils;
using ui;

public class EquipItemGaleryListManager : NUIManager
{
	protected const string PANEL_PREFAB = "UIEquipGalleryListPanel";
	protected const string UI_PREFAB = "equipList";
    protected const string BG_PREFAB = "UIFullBG";
	protected EquipItemList menu;
    protected UIEquipGalleryListPanel panelMenu;
	protected RecycleList equipList;
	protected GameObject window;
	protected GameObject windowPanel;
	protected GameObject windowBG;
	protected List<GameObject> listEquipBtn;
    protected PopEquipMergeManager popEquipMergeMgr;
    protected PopEquipClassManager EquipClassMgr;

    /// <summary>
    /// Holds the class chosen in the class popup, parsed from its string result; starts at 0.
    /// </summary>
    private int classIndex = 0;

	protected virtual void onOpenCompleted (GameObject go){}
	/// <summary>
	/// Runs once the list prefab exists. The recycle list gets transToGameobject before setContent
	/// so that each row can be bound from its pool.
	/// </summary>
	protected virtual void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
			this.window.transform.localPosition = new Vector3(80, -100, 0);
			menu = this.window.GetComponent<EquipItemList>();
			RecycleList targetRecyclerList = window.GetComponentInChildren<RecycleList>();
            targetRecyclerList.setTransformFunction(transToGameobject);

			equipList = targetRecyclerList;
            listEquipBtn = new List<GameObject>();

            List<Item> tmpList = new List<Item>();
            // Example: at player level 20, equip sources with RequireLevel below 30 are kept, so
            // one needing 29 is shown and one needing 30 is not.
            List<ItemSource> allEquipItemSourceList = new List<ItemSource>(SourceCache<ItemSource>.GetSourceList()).FindAll(it =>
            {
                return it.IsEquip && it.RequireLevel < LocalCache.Gamer.Level + 10;
            });
            foreach (ItemSource itemSource in allEquipItemSourceList)
            {
                // Each source yields one item of quantity 1, used only for display.
                Item itemTemp = ItemHelper.createItem(itemSource.ItemID, 1);
                tmpList.Add(itemTemp);
            }
            //按装备ID排序
            tmpList.Sort(new SortComparator<Item, int>(i => i.ItemID, false));
            equipList.setContent(tmpList);
        }
    }

    /// <summary>
    /// Wires the panel's class button, item button and close button to this manager.
    /// </summary>
    protected virtual void onPanelInstantiated(GameObject window)
    {
        this.windowPanel = window;

        if (this.windowPanel != null)
        {
            panelMenu = windowPanel.GetComponent<UIEquipGalleryListPanel>();
            panelMenu.registerClassClick(equipClassClick);
            panelMenu.registerItemClick(onItemClick);
            panelMenu.registerCloseClick(close);
        }
    }

    /// <summary>
    /// Reached both from a newly opened background and from reopenList with a held one, so camera
    /// pausing and bar hiding happen on each reopen too.
    /// </summary>
    protected void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIFullBGMenu bgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
            UIRefrence bgRef = this.windowBG.GetComponent<UIRefrence>();

            model.GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);

            // A zero delay still defers opening the list and panel until after this callback
            // returns.
            Invoke("openMain", 0);
        }
    }

	/// <summary>
	/// arg is an existing background GameObject or null. With null, a new background is opened and
	/// the flow continues in onBgInstantiated. Otherwise isHasBG marks the background as borrowed,
	/// and reopenList reuses it.
	/// </summary>
	protected virtual void openList(object arg)
    {
        GameObject bg = null;
        if (arg != null)
        {
            bg = (GameObject)arg;
        }
        this.windowBG = bg; 
        if (windowBG == null)
        {
            UIManager.getInstance().openUI(new string[] { BG_PREFAB }, new OnOpenComplete(onOpenCompleted),
                        new OnInstantiateOver[] { new OnInstantiateOver(onBgInstantiated) }, anchor, true);
        }
        else
        {
            this.isHasBG = true;
            reopenList(windowBG);
        }
    }
    public override void open(object arg)
    {
        openList(arg);
    }
    void openMain()
    {
        UIManager.getInstance().openUI(new string[] { UI_PREFAB, PANEL_PREFAB }, new OnOpenComplete(onOpenCompleted),
                    new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated), new OnInstantiateOver(onPanelInstantiated) }, anchor, true);
    }
    /// <summary>
    /// With a background still held, this replays onBgInstantiated to reopen the list and panel.
    /// Without one, it falls back to open(null), which builds a new background.
    /// </summary>
    protected virtual void reopenList(object arg)
    {
        if (windowBG != null)
        {
            onBgInstantiated(windowBG);
        }
        else
        {
            open(null);
        }
    }
	public override void reopen(object arg)
    {
        reopenList(arg);
    }
	/// <summary>
	/// Rows and popups are released first. The background is closed only when isHasBG is false,
	/// since a borrowed one stays with the window that passed it in. The camera and bars are then
	/// restored and this manager's object is destroyed.
	/// </summary>
	protected virtual void destoryList(object arg){
        closeMenu();
        if (!isHasBG)
        {
            if (windowBG != null)
            {
                UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
                bgMenu.close();
            }
        }

        model.GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);

		if (gameObject != null)
        {
			UnityEngine.GameObject.Destroy (gameObject);
		}
	}
	public override void destory(object arg)
    {
		destoryList(arg);
	}
    /// <summary>
    /// Unlike destory, this leaves the camera paused, the bars hidden and the background open.
    /// </summary>
    public override void hide(object arg)
    {
        closeMenu();
    }


    /// <summary>
    /// Handles only Item entries and always uses cache 0. A pooled object is dequeued and rebound
    /// with the click listener, the item and an empty white label. The method returns null for
    /// non-items or when the pool is empty. The Contains check keeps a reused object from being
    /// tracked twice.
    /// </summary>
    protected virtual GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;

        if (obj is Item)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[cacheIdx];
            if (cache.Count > 0)
            {
                GameObject go = cache.Dequeue();
                Item itemTemp = (Item)obj;
                               
                go.GetComponent<EquipItemComponent>().setClickListener(equipButtonClick);
                go.GetComponent<EquipItemComponent>().setEquipItem(itemTemp,0);
                go.GetComponent<EquipItemComponent>().setLabel(string.Empty, Color.white);
                if(!listEquipBtn.Contains(go))
                    listEquipBtn.Add(go);
                return go;
            }
        }

        return null;
    }
    //点击装备造型列表中的装备
    protected virtual void equipButtonClick(object arg)
    {
        // Null arguments and item IDs of zero or below are ignored, so empty rows open no popup.
        if (arg == null)
        {
            return;
        }
        Item item = (Item)arg;
        if (item.ItemID <= 0)
        {
            return;
        }
        // The merge popup receives five positional arguments: the item, null, null, 1, null; their
        // order must be kept.
        List<object> argList = new List<object>();
        argList.Add(item);
        argList.Add(null);
        argList.Add(null);
        argList.Add(1);
        argList.Add(null);
        popEquipMergeMgr = MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipMergeMenuControl", argList, false, false) as PopEquipMergeManager;
    }

    //点击装备造型列表中的“类型”
    protected void equipClassClick(object arg)
    {
        // The popup reports its choice through onEquipClassSelected.
        EquipClassMgr = MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipClassMenuControl", new OnEvent(onEquipClassSelected), false, false) as PopEquipClassManager;
    }

    /// <summary>
    /// Closes the gallery and pushes the equipment list window. A borrowed background is passed
    /// along to it; otherwise null is passed.
    /// </summary>
    void onItemClick(object arg)
    {
        close(null);
        if (!isHasBG)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipListMenuControl", null);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipListMenuControl", windowBG);
        }
    }

    /// <summary>
    /// A null result is ignored. A non-numeric string makes Int32.Parse throw before any row is
    /// touched. Rows are unbound and the list is closed, then only the list prefab is reopened
    /// while the panel stays. onInstantiated rebuilds the same level-filtered content.
    /// </summary>
    private void onEquipClassSelected (object arg)
    {
        if (arg != null)
        {
            string value = (string)arg;
            classIndex = Int32.Parse(value);

            foreach (GameObject button in listEquipBtn)
            {
                button.GetComponent<EquipItemComponent>().setClickListener(null);
                button.GetComponent<EquipItemComponent>().setEquipItem(null, 0);
            }
            listEquipBtn.Clear();

            if (menu != null)
				menu.close();
            
            UIManager.getInstance().openUI(UI_PREFAB, new OnOpenComplete(onOpenCompleted),
                                           new OnInstantiateOver(onInstantiated), anchor);
        }      
    }
    /// <summary>
    /// Each step checks for null, so this can run before the list or any popup has been opened.
    /// Rows are unbound before the list closes, so pooled objects keep no listener or item.
    /// </summary>
    protected virtual void closeMenu()
    {
        if (listEquipBtn != null)
        {
            foreach (GameObject button in listEquipBtn)
            {
                button.GetComponent<EquipItemComponent>().setClickListener(null);
                button.GetComponent<EquipItemComponent>().setEquipItem(null, 0);
            }
            listEquipBtn.Clear();
        }

        if (popEquipMergeMgr != null)
        {
            popEquipMergeMgr.close(null);
        }
        if (EquipClassMgr != null)
        {
            EquipClassMgr.close(null);
        }
        if (menu != null)
        {
            menu.close();
        }
        if (panelMenu != null)
        {
            panelMenu.close();
        }
    }
}
