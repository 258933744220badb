/*
 * Relays this panel's eight button handlers to callbacks registered from outside, and marks the
 * selected tab on two rows of tab sprites. Each handler calls UIButtonTools first, using the
 * cancel variant only for close, then runs its callback if one is set and writes a log line. Only
 * the item and menu handlers pass their arg on; the others pass null. switchTab and switchTabMenu
 * apply the same rule to tabButton and tabMenu.
 */
using UnityEngine;
using CYMEZO.Game;
using utils;


#region Panel UIEquipListPanel

public class UIEquipListPanel : UIComponent
{
	/// <summary>
	/// There is one callback per button. Registering again replaces it, and registering null
	/// silences the callback but still leaves the UIButtonTools call and the log line.
	/// </summary>
	protected OnEvent buttonClassClick;
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonItemClick;
    protected OnEvent buttonGalleryClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonItemChipsClick;
    protected OnEvent buttonItemConsumerClick;
    protected OnEvent buttonMenuClick;

    public GameObject buttonGallery;
    public GameObject buttonItem;
    public GameObject buttonClass;
    public GameObject buttonItemChips;
    public GameObject buttonItemConsumer;
    public GameObject[] tabButton;
    public GameObject[] tabMenu;

    public GameObject rootTabButton;
    public GameObject rootTabMenu;
    protected UIButton UIBtnClass;
    
    /// <summary>
    /// Sprite names for the tab states: index 1 marks the selected tab, and index 0 marks every
    /// other tab.
    /// </summary>
    private string[] tabName = { "biaoqian2", "biaoqian1" };

    /// <summary>
    /// Tab values run from 0 to 7 and are not checked against the length of tabButton or tabMenu.
    /// </summary>
    public static readonly int TAB_ALL = 0;
    public static readonly int TAB_WUQI = 1;
    public static readonly int TAB_TOUKUI = 2;
    public static readonly int TAB_HUJIA = 3;
    public static readonly int TAB_HUWAN = 4;

    public static readonly int TAB_XUEZI = 5;
    public static readonly int TAB_SHIPIN = 6;
    public static readonly int TAB_QITA = 7;
	
	public UIEquipListPanel()
	{
	}

    public void registerItemConsumerClick(OnEvent buttonItemConsumerClick)
    {
        this.buttonItemConsumerClick = buttonItemConsumerClick;
    }

    public void registerItemChipsClick(OnEvent buttonItemChipsClick)
    {
        this.buttonItemChipsClick = buttonItemChipsClick;
    }
	
	public void registerClassClick (OnEvent buttonClassClick)
	{
		this.buttonClassClick = buttonClassClick;
	}

	public void registerItemClick (OnEvent buttonItemClick)
	{
		this.buttonItemClick = buttonItemClick;
	}

    public void registerMenuClick (OnEvent buttonMenuClick)
    {
        this.buttonMenuClick = buttonMenuClick;
    }

    public void registerBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }

    public void registerGalleryClick(OnEvent buttonGalleryClick)
    {
        this.buttonGalleryClick = buttonGalleryClick;
    }

	public void registerCloseClick (OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
			
    
	protected void onCloseClick (object arg)
	{
		UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
            buttonCloseClick(null);
		Debug.Log ("onCloseClick");
	}

    protected void onItemConsumerClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonItemConsumerClick != null)
            buttonItemConsumerClick(null);
        Debug.Log("onItemConsumerClick");
    }

    protected void onItemChipsClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonItemChipsClick != null)
            buttonItemChipsClick(null);
        Debug.Log("onItemChipsClick");
    }

    protected void onBackClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonBackClick != null)
            buttonBackClick(null);
        Debug.Log("onBackClick");
    }

    protected void onClassClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonClassClick != null)
            buttonClassClick(null);
        Debug.Log("onClassClick");
    }

    protected void onGalleryClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonGalleryClick != null)
            buttonGalleryClick(null);
        Debug.Log("onGalleryClick");
    }
	
    /// <summary>
    /// Passes the clicked arg through, unlike most handlers, so the callback receives whatever the
    /// event source supplied.
    /// </summary>
    protected void onItemClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonItemClick != null)
            buttonItemClick(arg);
        Debug.Log("onItemClick");
    }

    protected void onMenuClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonMenuClick != null)
            buttonMenuClick(arg);
        Debug.Log("onMenuClick");
    }

    /// <summary>
    /// Repaints every entry on each call. With four buttons and tab 2, entry 2 gets tabName[1] and
    /// entries 0, 1 and 3 get tabName[0]. A tab outside 0 to 3, such as TAB_QITA, leaves all four
    /// unselected.
    /// </summary>
    public void switchTab(int tab)
    {
        for (int i = 0; i < tabButton.Length; i++)
        {
            if (i == tab)
            {
                tabButton[i].GetComponent<UISprite>().spriteName = tabName[1];

            }
            else
            {
                tabButton[i].GetComponent<UISprite>().spriteName = tabName[0];
            }
        }
    }

    /// <summary>
    /// Applies the same rule as switchTab to tabMenu; the two rows are switched independently.
    /// </summary>
    public void switchTabMenu(int tab)
    {
        for (int i = 0; i < tabMenu.Length; i++)
        {
            if (i == tab)
            {
                tabMenu[i].GetComponent<UISprite>().spriteName = tabName[1];
            }
            else
            {
                tabMenu[i].GetComponent<UISprite>().spriteName = tabName[0];
            }
        }
    }
	
}


#endregion
