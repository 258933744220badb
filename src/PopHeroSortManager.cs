/*
 * Opens the hero sort popup and applies an optional filter list, a sort callback and a starting
 * menu index. open stores these arguments before it requests the UI, so that onInstantiated and
 * initData can apply them once the menu component exists. A sort click closes the popup first and
 * then passes the menu's argument to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;

using utils;
using model;
using ui;
using view.ui;
using model.hero;

public class PopHeroSortManager : PopManager
{
	protected const string UI_PREFAB = "PopHeroSortMenu";
	
	protected GameObject window;	
    protected PopHeroSortMenu menu;

    protected OnEvent buttonHeroSortClick;
	private List<int> MenuFilter = new List<int>();


    /// <summary>
    /// Menu indices passed to switchMenu; currentIndex defaults to MENU_NORMAL when open gives no
    /// index.
    /// </summary>
    private static readonly int MENU_NORMAL = 0;
    private static readonly int MENU_GALLERY = 1;
    private static readonly int MENU_SELL = 2;
	
	
	private int currentIndex = MENU_NORMAL;
	
	public PopHeroSortManager()
	{}

    public override void open(System.Object arg)
    {
        if(arg != null)
        {
            // Expects at least three entries: filter, callback and menu index. A null entry keeps
            // the field's current value, and a shorter list throws on indexing.
            List<System.Object> args = (List<System.Object>)arg;
            if(args[0] != null)
                MenuFilter = (List<int>)args[0];

            if(args[1] != null)
                buttonHeroSortClick = (OnEvent)args[1];
			
			if(args[2] != null)
				currentIndex = (int)args[2];
        }
		UIManager.getInstance().openUI(new []{UI_PREFAB}, onOpenCompleted, new OnInstantiateOver[]{onInstantiated}, anchor, true);
    }

    public override void destory(System.Object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }
    private void onOpenCompleted(GameObject go)
    {
    }

    /// <summary>
    /// Applies the stored index and filter only after onInstantiated has set menu, so values passed
    /// to open are in place before the menu shows them.
    /// </summary>
    private void initData()
    {
        if (menu != null)
        {
            menu.switchMenu(currentIndex);
            menu.UpdateMenuFilter(MenuFilter);
        }
    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopHeroSortMenu>();
            menu.registerSortClick(onSortClick);
            menu.registerCloseClick(onCloseClick);
            initData();
        }
    }

    private void onSortClick(System.Object arg)
    {
        close(null);
        if (buttonHeroSortClick != null)
        {
            buttonHeroSortClick(arg);
        }
    }
    private void onCloseClick(System.Object arg)
    {
        if(menu != null)
            close(null);
    }


}
