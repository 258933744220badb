/*
 * Runs the shop screen as an NUIManager. open asks UIManager to load the shop panel and a
 * full-screen background together. The instantiation callbacks keep both objects and wire the shop
 * menu's tab, RMB, diamond and exchange clicks to handlers here. reopen reloads only the panel
 * when the background still exists. destory closes the menu and background, then destroys this
 * object.
 */
using UnityEngine;
using System;
using ui;
using CYMEZO.UIData;

public class ShopUIManager : NUIManager {
	protected const string UI_PREFAB = "shopMainMenuPanel";
	protected const string BG_PREFAB = "UIFullBG";

	protected GameObject farmMenuControl;
	
	protected GameObject window;
	protected GameObject windowBG;
	protected UIShopMenu menu;
    public ShopUIManager() { }

    void Awake()
    {
        // Looked up by name once, when the component wakes.
        farmMenuControl = GameObject.Find("villagePanel");
        
    }
	
	public override void open(object arg)
	{
		UIManager.getInstance().openUI(new String[]{UI_PREFAB,BG_PREFAB}, onOpenCompleted,
		                               new OnInstantiateOver[] {onInstantiated,onBgInstantiated},
		                               anchor, true);
	}
	
	public override void reopen(object arg)
	{
		if(windowBG!=null)
		{
			UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
			// Reloads only the panel; the existing background is kept.
			UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted,onInstantiated,anchor);
		}
		else
		{
			open(null);
		}
	}
	
	public override void destory(object arg)
	{
		if(menu!=null)
		{
			menu.close ();	
		}
		
		if(windowBG!=null)
		{
			UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
			bg.close();
		}
		
		Destroy(gameObject);
	}
	
	public override void hide(object arg)
	{
		if(menu!=null)
		{
			menu.close();
		}
	}
    //-------------------------------- call back --------------------------------------------
	private void onOpenCompleted(GameObject go){
		
	}
	
	private void onInstantiated(GameObject window){
		this.window = window;
		if(this.window!=null)
		{
			menu = this.window.GetComponent<UIShopMenu>();
			menu.registTabClick(onTabClick);
			menu.registRmbClick(onRmbClick);
			menu.registDiamondClick(onDiamondClick);
			menu.registExchangeClick(onExchangeClick);
		}
	}
	
	private void onBgInstantiated(GameObject windowBG){
		this.windowBG = windowBG;
		if(this.windowBG!=null)
		{
			UIRefrence refrence = this.windowBG.GetComponent<UIRefrence>();
		}
    }

	private void onTabClick(object arg)
	{
		if(menu!=null)
		{
			// The tab argument is a string parsed as an integer, e.g. "2" shows tab 2; a
			// non-numeric string makes int.Parse throw.
			string tab = (string) arg;
			int tabid = int.Parse(tab);
			menu.showTabView(tabid);
		}
	}
	
	private void onDiamondClick(object arg)
	{
	}

	private void onExchangeClick(object arg)
	{
	}

	private void onRmbClick(object arg)
	{
	}
}
