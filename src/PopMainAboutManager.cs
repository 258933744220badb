/*
 * Opens the about popup from one prefab, takes its PopMainSettingMenu component and wires the
 * close button to close; destory closes that menu and destroys this object.
 */
using UnityEngine;

using utils;
using model;
using ui;

using CYMEZO.Game;

public class PopMainAboutManager : PopManager
{
	protected const string UI_PREFAB = "PopMainAboutMenu";

    protected bool needRefresh;
    protected bool MenuLoaded;
    private bool isSoundOn = true;
    protected PopMainSettingMenu menu;
    protected GameObject window;
	public PopMainAboutManager()
	{}
	
    public override void destory(System.Object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }

    public override void open(System.Object arg)
    {
        UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted,
            new OnInstantiateOver[] { onInstantiated }, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {
    }
    /// <summary>
    /// When no window arrives, menu stays null and destory skips menu.close.
    /// </summary>
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainSettingMenu>();
            menu.registCloseClick(close);
            MenuLoaded = true;
            needRefresh = true;
        }
    }
}
