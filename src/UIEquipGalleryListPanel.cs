/*
 * Relays the close, class and item handlers to callbacks registered from outside, one per button,
 * with a later registration replacing the earlier one. Each handler first calls UIButtonTools,
 * using the cancel variant for close, and always passes null to its callback, so the clicked arg
 * is dropped.
 */
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.Utils;
using utils;


#region Panel UIEquipGalleryListPanel

public class UIEquipGalleryListPanel : UIComponent
{
	protected OnEvent buttonClassClick;
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonItemClick;
	
	public UIEquipGalleryListPanel()
	{
	}
	
	public void registerClassClick (OnEvent buttonClassClick)
	{
		this.buttonClassClick = buttonClassClick;
	}
	
	public void registerItemClick (OnEvent buttonItemClick)
	{
		this.buttonItemClick = buttonItemClick;
	}
	
	public void registerCloseClick (OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
			
	protected void onCloseClick (object arg)
	{
		UIButtonTools.onButtonCancel();

		if (buttonCloseClick != null) 
			buttonCloseClick (null);		
		Debug.Log ("onCloseClick");
	}
	
	protected void onClassClick (object arg)
	{
		UIButtonTools.onButtonClick();
		
		if (buttonClassClick != null) 
			buttonClassClick (null);		
		Debug.Log ("onClassClick");
	}
	
	protected void onItemClick (object arg)
	{
		UIButtonTools.onButtonClick();

		if (buttonItemClick != null)
			buttonItemClick(null);

		Debug.Log ("onItemClick");
	}
}


#endregion
