/*
 * Shows a prompt for when hero storage is full, offering buy-room, fusion, sell and hero actions.
 * Each action closes the popup and forwards the stored background object to the matching caller
 * callback. open unpacks four callbacks plus that background object, then loads the prefab.
 * onInstantiated wires the buttons, shows the player's capacity coupon count and binds to
 * ClientNotifier, so HeroBuyCapacity keeps that count current until destory unbinds.
 * onOpenCompleted advances an introduction step when the player holds at least one coupon.
 */
using System.Collections.Generic;
using UnityEngine;
using model;
using ui;
using utils;
using CYMEZO.Game;
using COTK;
using COTK.IntroImpl;


public class PopMainHeroFullPanel : PopManager
{
	
	protected const string UI_PREFAB = "PopMainHeroFullMenu";

	
	protected PopMainHeroFullMenu menu;
	protected GameObject 	window;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	
	GameObject 				windowBG;
	OnEvent            		buttonBuyRoomClick;
	OnEvent            		buttonFusionClick;
	OnEvent            		buttonSellClick;
	OnEvent            		buttonHeroClick;
	

	public override void destory( object arg )
	{
	
		
		ClientNotifier.Instance().Unbind<PopMainHeroFullPanel>(this);
		
		if( menu != null )
		{
			menu.close();
		}
		GameObject.Destroy( gameObject );
	}
	
	public override void open( object arg )
	{
		
		if (arg != null) {	
			
			// Expected order: buy-room, fusion, sell and hero callbacks, then the background
			// GameObject; null entries are skipped.
			List<object> list = (List<object>)arg;
			
			if (list[0] != null) {	
				buttonBuyRoomClick = (OnEvent)list[0];
			}
			
			if (list[1] != null) {	
				buttonFusionClick = (OnEvent)list[1];
			}
			
			if (list[2] != null) {	
				buttonSellClick = (OnEvent)list[2];
			}
			
			if (list[3] != null) {	
				buttonHeroClick = (OnEvent)list[3];
			}
			
			
			if (list[4] != null) {	
				windowBG = (GameObject)list[4];
			}
					
		}
		
		string[] ss = new string[1];
		ss[0] = UI_PREFAB;
		
		OnInstantiateOver[] oio = new OnInstantiateOver[1];
		oio[0] = new OnInstantiateOver( onInstantiated );

		UIManager.getInstance().openUI( ss , onOpenCompleted , oio , anchor ,true);
		
	
		
	}
	
	void onOpenCompleted(GameObject go)
	{


			// The introduction update happens only when a coupon item exists with Number above
			// zero.
			Item Capacitycoupon = ItemHelper.getCapacityCoupon(LocalCache.Gamer);
			if (Capacitycoupon != null && Capacitycoupon.Number > 0)
			{
				model.GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_ONHEROPACKAGEFULL);
			}
		
	}
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;

		if (this.window != null)
		{
			
			menu = this.window.GetComponent<PopMainHeroFullMenu>();
		
			menu.registerBuyRoomClick( new OnEvent(onBuyRoomClick));
			menu.registerFusionClick( new OnEvent(onFusionClick) );
			menu.registerSellClick( new OnEvent(onSellClick) );
			menu.registerHeroClick( new OnEvent(onHeroClick) );
			menu.registerCloseClick( new OnEvent(close) );
#region Item Starhouse Coupon

			Item ho = ItemHelper.getCapacityCoupon(LocalCache.Gamer);
			
			// A missing coupon item or a count of zero or less is shown as "0".
			if (ho == null || ho.Number <= 0)
			        {
				menu.setKeyNum(0 + string.Empty);
			}
			else
			{
				menu.setKeyNum(ho.Number + string.Empty);
			}

#endregion

		
		
			MenuLoaded = true;
			needRefresh = true;
			
			
			// Binding happens only after menu is assigned, which HeroBuyCapacity depends on
			// because it calls menu without a null check.
			ClientNotifier.Instance().Bind<PopMainHeroFullPanel>(this);
			
			
		}
		
		
		
	}
	
	
	[Observer(NotifyType.HeroBuyCapacity)]
	public void HeroBuyCapacity( GameEvent evt )
	{
		Item Capacitycoupon = ItemHelper.getCapacityCoupon(LocalCache.Gamer);
		if (Capacitycoupon == null)
		{
			menu.setKeyNum(0 + string.Empty);
			return;
		}
		menu.setKeyNum(Capacitycoupon.Number + string.Empty);
	}
	
	void onBuyRoomClick( object arg )
	{
		// Closes before calling back. The callback gets windowBG, which is still null if open's
		// fifth entry was null.
		close(null);
		
		if (buttonBuyRoomClick != null) {
			buttonBuyRoomClick(windowBG);
		}
		
	}
	
	void onFusionClick( object arg )
	{
		close(null);
		
		if (buttonFusionClick != null) {
			buttonFusionClick(windowBG);
		}
		
	}
	
	void onSellClick( object arg )
	{
		close(null);
		
		if (buttonSellClick != null) {
			buttonSellClick(windowBG);
		}
	}
	
	void onHeroClick( object arg )
	{
		close(null);
		
		if (buttonHeroClick != null) {
			buttonHeroClick(windowBG);
		}
	}


}
