/*
 * Opens the PopEquipClassMenu UI through UIManager and keeps an optional OnEvent callback taken
 * from open's argument. Once the window is instantiated, the menu's class and close clicks are
 * wired back to this manager. Both clicks close the popup first and then call the stored callback:
 * a class click passes the clicked argument, and a close click passes null.
 */
using System;
using ui;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using utils;

public class PopEquipClassManager : PopManager
{
	protected const string UI_PREFAB = "PopEquipClassMenu";

	protected GameObject window;

	protected PopEquipClassMenu menu;

	protected OnEvent buttonEquipClassClick;

	public PopEquipClassManager()
	{
	}

	/// <summary>
	/// A non-null arg must be an OnEvent, or the cast throws. A null arg keeps whatever callback
	/// was stored by an earlier open.
	/// </summary>
	public override void open(object arg)
	{
		if (arg != null)
		{
			this.buttonEquipClassClick = (OnEvent)arg;
		}
		ui.UIManager.getInstance().openUI(new string[]
		{
			"PopEquipClassMenu"
		}, new OnOpenComplete(this.onOpenCompleted), new ui.OnInstantiateOver[]
		{
			new ui.OnInstantiateOver(this.onInstantiated)
		}, this.anchor, true);
	}

	public override void destory(object arg)
	{
		if (this.menu != null)
		{
			this.menu.close();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void onOpenCompleted(GameObject go)
	{
	}

	private void initData()
	{
		if (this.menu != null)
		{
		}
	}

	/// <summary>
	/// GetComponent expects the instantiated window to carry a PopEquipClassMenu; the click
	/// registrations dereference the result directly.
	/// </summary>
	private void onInstantiated(GameObject window)
	{
		this.window = window;
		if (this.window != null)
		{
			this.menu = this.window.GetComponent<PopEquipClassMenu>();
			this.menu.registerClassClick(new OnEvent(this.onClassClick));
			this.menu.registerCloseClick(new OnEvent(this.onCloseClick));
			this.initData();
		}
	}

	private void onClassClick(object arg)
	{
		this.close(null);
		if (this.buttonEquipClassClick != null)
		{
			this.buttonEquipClassClick(arg);
		}
	}

	/// <summary>
	/// The callback runs only while a menu exists, so a close click received before instantiation
	/// does nothing.
	/// </summary>
	private void onCloseClick(object arg)
	{
		if (this.menu != null)
		{
			this.close(null);
			if (this.buttonEquipClassClick != null)
			{
				this.buttonEquipClassClick(null);
			}
		}
	}
}
