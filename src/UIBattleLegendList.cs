/*
 * Holds a legend list panel's inspector references and relays its clicks. onItemClick plays the
 * click sound and passes its argument through to the registered item callback. onCloseClick plays
 * the cancel sound and passes null.
 */
using UnityEngine;
using CYMEZO.Game;
using System.Collections.Generic;

public class UIBattleLegendList : UIComponent
{
    
    protected const int ITEM_LV = 0;
    protected const int ITEM_NAME = 1;
    protected const int ITEM_RANK = 2;
    protected const int ITEM_BG = 3;
    
    protected OnEvent buttonItemClick;
    protected OnEvent buttonCloseClick;
    
       
    public UIPanel root;

    public UIGrid listRoot;
    public GameObject listItem;
    
    public GameObject CacheRoot;


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registItemClick(OnEvent buttonItemClick)
    {
        this.buttonItemClick = buttonItemClick;
    }

    /// <summary>
    /// With no callback registered, only the sound plays.
    /// </summary>
    private void onItemClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonItemClick != null)
        {
            buttonItemClick(arg);
        }
        Debug.Log("onItemClick");
    }

    private void onCloseClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void updateList(Dictionary<string,string> listData)
    {
    }

    


}
