/*
 * Opens a small info popup with a name and description and, when given a root object, places it
 * just above that object. open reads name, description and root from an argument list and asks
 * UIManager for the prefab; onInstantiated wires the close button, fills the text and then
 * positions the window.
 */
using UnityEngine;
using ui;
using model.hero;
using System.Collections.Generic;
using utils;
using UnityEngine.SocialPlatforms;
using CYMEZO.Game;

public class PopSubInfoManager : PopManager {
    protected const string UI_PREFAB = "PopSubInfoMenu";
    protected PopSubInfoMenu menu;
    protected GameObject window = null;
	protected bool needRefresh = false;

    private string name = string.Empty;
    private string desc = string.Empty;
    protected bool MenuLoaded = false;
    
    private GameObject root = null;
    public PopSubInfoManager()
    {
    }
    
    //自己销毁自己
    public override void destory (object arg)
    {
        if(menu != null)
        {
            menu.close();
        }
        
        GameObject.Destroy(gameObject);
    }
    
    //自己打开自己
    public override void open (object arg)
    {
        if (arg != null) {
            // Entries are read by position (0 name, 1 description, 2 root); the list needs at
            // least three entries, and null ones keep the defaults.
            List<object> l = (List<object>)arg;
            if(l[0] != null)
            {
                name = (string)l[0];
            }
            if(l[1] != null)
            {
                desc = (string)l[1];
            }
            if(l[2] != null)
            {
                root = (GameObject)l[2];
            }
        }


        string[] uis = { UI_PREFAB };
        ui.OnInstantiateOver[] eventList = { new ui.OnInstantiateOver (onInstantiated) };
        ui.UIManager.getInstance ().openUI (uis, onOpenCompleted, eventList, anchor);
    }

    private void onOpenCompleted (GameObject go)
    {
    }

    private void onInstantiated (GameObject window)
    {
        this.window = window;
        if (this.window != null) {
            menu = this.window.GetComponent<PopSubInfoMenu> ();
            menu.registerCloseClick(close);
            MenuLoaded = true;
            needRefresh = true;
            initData();
            if(root != null)
            {
                float height = 0;
                if(root.GetComponent<BoxCollider>() != null)
                {
                    // The offset is half the root's collider height plus half the menu sprite
                    // height; a collider 100 tall and a sprite 60 tall give 50 + 30 = 80.
                    height = root.GetComponent<BoxCollider>().size.y/2 + menu.strectch.GetComponent<UISprite>().height/2;
                }
                // Position is copied from the root in world space first, then the offset is added
                // in local space; without a collider the height stays 0 and the popup sits on the
                // root.
                window.transform.localScale = Vector3.one;
                window.transform.position = root.transform.position;
                window.transform.localPosition += new Vector3(0,height,0);
            }
        }
    }
    
    private void initData()
    {
        if(menu != null)
        {
            menu.setName(name);
            menu.setDesc(desc);
            menu.AutoFit();
        }
    }
}
