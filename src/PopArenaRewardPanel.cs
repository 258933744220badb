/*
 * Shows a reward chest popup and plays its effects. open reads an optional list holding a chest
 * index and a callback, then asks the UI manager to load the menu prefab. onInstantiated spawns a
 * shaking-chest effect under the menu's pos anchor. Clicking the reward swaps that effect for an
 * opening-chest effect and disables the click collider. Update then waits until the opening effect
 * reads as null, as a destroyed Unity object does, invokes the callback once and closes the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using model;

public class PopArenaRewardPanel: PopManager
{
	protected const string UI_PREFAB = "PopArenaRewardMenu";

	protected PopArenaRewardMenu menu;
	protected GameObject window;
	
	protected bool needRefresh = false;
    protected bool MenuLoaded = false;

	private int EfxIndex = 0;

    /// <summary>
    /// Both effect arrays are indexed by EfxIndex, so the index must lie in 0..5 or the lookup
    /// throws.
    /// </summary>
    private string[] BaoXiangOpenEfx =
    {
        "FX/baoxiang0open",
		"FX/baoxiang1open",
		"FX/baoxiang2open",
		"FX/baoxiang3open",
		"FX/baoxiang4open",
		"FX/baoxiang5open",
    };

    private string[] BaoXiangShakeEfx =
    {
        "FX/baoxiang0shake",
		"FX/baoxiang1shake",
		"FX/baoxiang2shake",
		"FX/baoxiang3shake",
		"FX/baoxiang4shake",
		"FX/baoxiang5shake",
    };
    protected GameObject efx;

	private OnEvent onBack;

	public override void destory(object arg)
	{
        if (menu != null)
        {
            menu.close();
        }
		GameObject.Destroy(this.gameObject);
	}
	public override void open (object arg)
	{
		if(arg != null)
		{
			// The argument must be a List<object> with at least two entries: an int chest index,
			// then an OnEvent; null entries keep the current values.
			List<object> list = (List<object>)arg;
			if(list[0] != null)
			{
				EfxIndex = (int) list[0];
			}
			if(list[1] != null)
			{
				onBack = (OnEvent) list[1];
			}
		}
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, new ui.OnOpenComplete(this.onOpenCompleted),
            new ui.OnInstantiateOver[] { new ui.OnInstantiateOver(this.onInstantiated) }, anchor, true);
	}
	void onOpenCompleted(GameObject go)
	{    
	}

	private bool isOpen = false;
	private void Update()
	{
		if (MenuLoaded)
		{
			// isOpen is set only by onRewardClick, so the popup never closes itself before the
			// chest has been clicked.
			if (isOpen && efx == null)
			{
				if (onBack != null)
				{
					onBack(null);
				}
				// Clearing isOpen before close keeps later frames from firing the callback a
				// second time.
				isOpen = false;
				close (null);
			}
		}
	}

	void onInstantiated(GameObject window)
	{
		this.window = window;
		if(this.window != null)
		{
			menu = this.window.GetComponent<PopArenaRewardMenu>();

			menu.registRewardClick(onRewardClick);
			
			MenuLoaded = true;
			
			needRefresh = true;

			initData();
		}
	}

	private void initData()
	{
		if (menu != null)
		{
			// The anchor's collider takes the reward click; onRewardClick turns it off so a second
			// click cannot restart the effect.
			menu.pos.collider.enabled = true;
			efx = UnityEngine.Object.Instantiate (Resources.Load (BaoXiangShakeEfx [EfxIndex])) as GameObject;
			efx.transform.position = menu.pos.transform.position;
			// After parenting, zeroing the local position and setting unit scale pin the effect
			// exactly onto the anchor.
			efx.transform.parent = menu.pos.transform;
			efx.transform.localPosition = Vector3.zero;
			efx.transform.localScale = new Vector3 (1, 1, 1); 
		}
	}

	private void onRewardClick(object arg)
	{
		if (efx != null)
		{
			UnityEngine.Object.Destroy(efx);
		}
		efx = UnityEngine.Object.Instantiate (Resources.Load (BaoXiangOpenEfx [EfxIndex])) as GameObject;
		efx.transform.position = menu.pos.transform.position;
		efx.transform.parent = menu.pos.transform;
		efx.transform.localPosition = Vector3.zero;
		efx.transform.localScale = new Vector3 (1, 1, 1); 
		menu.pos.collider.enabled = false;
		isOpen = true;
	}
}
