/*
 * A hero sell list view that stores six callbacks through register methods: close, gallery, info,
 * sell, confirm and sort. Each click handler calls UIButtonTools.onButtonCancel for close or
 * onButtonClick otherwise, then the matching callback. Every handler passes null instead of its
 * argument and runs without an isOpenedUI() check. setRes writes a count into labelRes.
 */
using UnityEngine;
using model;
using utils;

public class UISellHeroList : UIComponent {

	public UILabel labelRes;

	public GameObject ListPos;

	/// <summary>
	/// Callbacks are replaced, not chained, so a second register call overwrites the first.
	/// </summary>
	protected OnEvent buttonConfirmClick;
	
	protected OnEvent buttonCloseClick;
	
	protected OnEvent buttonSortClick;
	
	protected OnEvent buttonGalleryClick;
	
	protected OnEvent buttonSellClick;
	
	protected OnEvent buttonInfoClick;

	

	public void registerCloseClick(OnEvent buttonCloseClick) {
		
		this.buttonCloseClick = buttonCloseClick;
		
	}
	

	public void registerGalleryClick(OnEvent buttonGalleryClick) {
		
		this.buttonGalleryClick = buttonGalleryClick;
		
	}

	public void registerInfoClick(OnEvent buttonInfoClick) {
		
		this.buttonInfoClick = buttonInfoClick;
		
	}

	public void registerSellClick(OnEvent buttonSellClick) {
		
		this.buttonSellClick = buttonSellClick;
		
	}

	public void registerConfirmClick(OnEvent buttonConfirmClick) {
		
		
		this.buttonConfirmClick = buttonConfirmClick;
		
	}

	public void registerSortClick(OnEvent buttonSortClick) {
		
		this.buttonSortClick = buttonSortClick;
		
	}

	/// <summary>
	/// When a callback was never registered, the handler only calls UIButtonTools and logs.
	/// </summary>
	protected void onCloseClick(object arg) {
		
		UIButtonTools.onButtonCancel();
		
		if(buttonCloseClick != null)
			buttonCloseClick(null);
		
		Debug.Log("onClosetClick");
		
	}
	
	protected void onHeroInfoClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonInfoClick != null)
			buttonInfoClick(null);
		
		Debug.Log("onHeroInfoClick");
		
		
	}
	
	protected void onHeroGalleryClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonGalleryClick != null)
			buttonGalleryClick(null);
		
		Debug.Log("onHeroGalleryClick");
		
	}
	
	protected void onHeroSellClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonSellClick != null)
			buttonSellClick(null);
		
		Debug.Log("onHeroSellClick");
		
	}

	protected void onSortClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonSortClick != null)
			buttonSortClick(null);
		
		Debug.Log("onSortClick");
		
	}

	protected void onConfirmClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonConfirmClick != null)
			buttonConfirmClick(null);
		
		Debug.Log("onConfirmClick");
		
	}


	public void setRes(int resNum) {
		
		// Appending string.Empty leaves the digits unchanged, so 1200 shows as "1200". labelRes
		// must be assigned.
		labelRes.text = resNum.ToString() +string.Empty;
		
	}

}
