/*
 * A single, lazily created instance loads UI prefabs from Resources under the object named "Anchor
 * center" and keeps track of them. Full-screen menus go on a stack where only the top one is
 * shown, pop-ups go in a list, and queued pop-ups open one after another. Pushing a menu hides the
 * old top, and popping one destroys it with everything above it, then reopens the new top. The
 * global listener is disabled while pop-ups are open. When both collections empty while level 2 is
 * loaded, the main menu broadcast check and the main-scene introduction update run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using model;
using ui;

/// <summary>
/// The Menu Manager Class
/// </summary>
public class MainUIManager
{
	/// <summary>
	/// Stack entry whose uiname is the Resources path that checkAlreadyTop and popWindows compare
	/// against.
	/// </summary>
	public struct MenuInfo
	{
		public string uiname;
		public IUIManager mgr;
		public MenuInfo(string uiname,IUIManager mgr)
		{
			this.uiname=uiname;
			this.mgr=mgr;
		}
	}
	/// <summary>
	/// A queued pop-up request waiting in popMenuCache.
	/// </summary>
	public struct MenuPopProp
	{
		public string uiname;
		public object arg;
		public MenuPopProp(string uiname,object arg)
		{
			this.uiname=uiname;
			this.arg=arg;
		}
	}
	protected const string ANCHOR="Anchor center";
	protected const string UICAMERA="UICamera";
	protected static MainUIManager instence;
	/// <summary>
	/// Cached anchor, searched for again whenever it is null, which includes after Unity has
	/// destroyed it.
	/// </summary>
	protected GameObject parent;
	protected GameObject UICamera;
	protected Stack<MenuInfo> menuList=new Stack<MenuInfo>();
	protected List<PopManager> popList=new List<PopManager>();

	/// <summary>
	/// The head is the queued pop-up currently shown, and it leaves the queue only when
	/// closePopWindows is called with its name.
	/// </summary>
	protected Queue<MenuPopProp> popMenuCache=new Queue<MenuPopProp>();


	public static MainUIManager getInstence()
	{
		if (instence == null) {
			instence=new MainUIManager();
		}

		return instence;
	}


	/// <summary>
	/// Returns null without opening anything when the anchor is missing or uiname is already the
	/// top menu.
	/// </summary>
	public NUIManager pushWindows(string uiname,object arg = null)
	{
		if (parent == null) {
			parent=GameObject.Find(ANCHOR);
		}
		if (parent == null) {
			return null;
		}
		if(checkAlreadyTop(uiname))
		{
			return null;
		}
		// Only the previous top is hidden, and it stays on the stack so it can be reopened later.
		if(menuList.Count>0)
		{
			MenuInfo mi=menuList.Peek();
			mi.mgr.hide(null);
		}
		GameObject window = Object.Instantiate(Resources.Load(uiname)) as GameObject;
		NUIManager mgr = window.GetComponent<NUIManager>();
		mgr.anchor=parent.transform;
		mgr.uiname=uiname;
		mgr.open(arg);
	
		MenuInfo info=new MenuInfo(uiname,mgr);
		menuList.Push(info);
		return mgr;
	}

	public bool checkAlreadyTop(string uiname)
	{
		if(menuList.Count>0)
		{
			if(menuList.Peek().uiname.Equals(uiname))
			{
				return true;
			}
		}
		return false;
	}

	public void switchWindows(string openname,object arg)
	{
	
	}

	
	/// <summary>
	/// Pops down to and including the first entry named uiname, destroying each one with arg; if
	/// the name is not on the stack, every menu is destroyed.
	/// </summary>
	public void popWindows(string uiname,object arg = null,bool isReopen=true)
	{
		while (menuList.Count > 0) {
			MenuInfo mi = menuList.Pop();
			if(mi.uiname.Equals(uiname))
			{
				mi.mgr.destory(arg);
				break;
			}
			mi.mgr.destory(arg);
		}
		if (isReopen && menuList.Count > 0) {
			MenuInfo mi = menuList.Peek();
			mi.mgr.reopen(arg);
		}
        // Runs only when isReopen is true and no menu or pop-up remains.
        if(popList.Count <=0 && menuList.Count <= 0
            && isReopen && Application.loadedLevel == 2)
        {
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().checkAndOpenBroadCast();
            
            if (isNothingOpened())
            {
                model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.MAIN_SCENE);
            }
        }
	}


	
	/// <summary>
	/// Returns null when the anchor is missing or the request was queued behind another one;
	/// otherwise returns the existing or the new pop-up.
	/// </summary>
	public PopManager createPopWindows(string uiname,object arg = null,bool isInQueue=false,bool ignoreSame=false)
	{
		if (parent == null) {
			parent=GameObject.Find(ANCHOR);
		}
		if (parent == null) {
			return null;
		}
		// With A and then B queued, A opens now and B waits until A is closed.
		if (isInQueue) {
			MenuPopProp mpp=new MenuPopProp(uiname,arg);
			if(popMenuCache.Count>0)
			{
				popMenuCache.Enqueue(mpp);
				return null;
			}
			popMenuCache.Enqueue(mpp);
		}
		// An open pop-up with the same name is reused only if it is the newest one; an older copy
		// is destroyed and a fresh one is opened at the end.
		if (!ignoreSame) {
			PopManager alreadyPop= checkAlreadyPopOpen(uiname);
			if(alreadyPop!=null)
			{
				return alreadyPop;
			}
		}
		
		if (model.GameManager.getInstance().globalListener != null) {
			model.GameManager.getInstance().globalListener.setEnable(false);
		}
		
		PopManager mgr = null;
		GameObject window = Object.Instantiate(Resources.Load(uiname)) as GameObject;
		mgr = window.GetComponent<PopManager>();
		mgr.anchor=parent.transform;
		mgr.uiname=uiname;
		mgr.open(arg);
		popList.Add(mgr);
		return mgr;


	}


	/// <summary>
	/// Returns the match only when it is last in popList; otherwise it removes and destroys the
	/// match and returns null, so asking for X in [X, Y] leaves [Y] before X is recreated.
	/// </summary>
	private PopManager checkAlreadyPopOpen(string name)
	{
		int index=0;
		foreach (PopManager pop in popList) {
			if(pop.uiname.Equals(name))
			{
				if(index==popList.Count-1)
				{
					return pop;
				}
				popList.Remove(pop);
				pop.destory(null);
				return null;
			}
			index++;
		}
		return null;
	}
	
	/// <summary>
	/// uiname is used only to match the queue head and may differ from mgr's own name.
	/// </summary>
	public void closePopWindows(PopManager mgr,object arg,string uiname)
	{
		foreach(PopManager pop in popList)
		{
			if(pop==mgr)
			{
				popList.Remove(pop);
				pop.destory(arg);
				break;
			}
		}


		// The next queued pop-up opens only when the closed name matches the queue head.
		if (popMenuCache.Count > 0) {
			MenuPopProp mpp=popMenuCache.Peek();
			if(mpp.uiname.Equals(uiname))
			{
				popMenuCache.Dequeue();
				if(popMenuCache.Count>0)
				{
					mpp=popMenuCache.Peek();
					// Opened without isInQueue because the request is already at the head; it is
					// dequeued when it is closed in turn.
					createPopWindows(mpp.uiname,mpp.arg);
				}
			}
		}
		
		if (popList.Count <= 0 && model.GameManager.getInstance().globalListener != null) {
			model.GameManager.getInstance().globalListener.setEnable(true);
		}
        if (popList.Count <= 0 && menuList.Count <= 0 && Application.loadedLevel == 2)
        {
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().checkAndOpenBroadCast();
            if (isNothingOpened())
            {
                model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.MAIN_SCENE);
            }
        }
	}

    public bool isNothingOpened()
    {
        if (popList.Count <= 0 && menuList.Count <= 0)
        {
            return true;
        }
        return false;
    }


	/// <summary>
	/// Destroys everything without reopening anything or running the level 2 hook.
	/// </summary>
	public void clear()
	{
		foreach(PopManager pop in popList)
		{
			pop.destory(null);
		}
		while (menuList.Count > 0) {
			MenuInfo mi = menuList.Pop();
			mi.mgr.destory(null);
		}
		popMenuCache.Clear();
		
		menuList.Clear();
		// Checked before popList is cleared, so the listener is re-enabled only if pop-ups were
		// open.
		if (popList.Count > 0 && model.GameManager.getInstance().globalListener != null) {
			model.GameManager.getInstance().globalListener.setEnable(true);
		}
		popList.Clear();
	}

}
