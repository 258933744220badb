/*
 * A material list view that stores close, sort and confirm callbacks and runs them from its click
 * handlers. Close first calls UIButtonTools.onButtonCancel and the others call onButtonClick.
 * Every handler passes null rather than the click argument, and none checks isOpenedUI().
 */
using UnityEngine;
using utils;

public class UIHeroMatList : UIComponent {

	public GameObject confirmBtn;

	/// <summary>
	/// Each callback stays null until its register method runs; until then the handlers skip the
	/// call.
	/// </summary>
	protected OnEvent buttonConfirmClick;
	protected OnEvent buttonSortClick;
	protected OnEvent buttonCloseClick;

	public void registerCloseClick(OnEvent buttonCloseClick) {
		
		this.buttonCloseClick = buttonCloseClick;
		
	}

	public void registerSortClick(OnEvent buttonSortClick) {
		
		this.buttonSortClick = buttonSortClick;
		
	}

	public void registerConfirmClick(OnEvent buttonConfirmClick) {
		
		this.buttonConfirmClick = buttonConfirmClick;
		
	}

	protected void onCloseClick(object arg) {
		
		UIButtonTools.onButtonCancel();
		
		if(buttonCloseClick != null)
			buttonCloseClick(null);
		
		Debug.Log("onCloseClick");
		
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

}
