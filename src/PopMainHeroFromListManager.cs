/*
 * Shows one hero or hero-fragment entry chosen from a list: its name, an owned count or fragment
 * progress, a head icon, and the campaigns it can be found in. open unpacks a caller-supplied
 * argument list into fields and then asks UIManager to load the prefab. Once the prefab exists,
 * onInstantiated wires the menu buttons and calls initData, which reads the heroContainer that
 * open stored. A merge click sends a forge request and binds this object to ClientNotifier, so
 * that ForgeHeroDone runs on HeroAdd, closes the popup and unbinds. destory returns the pooled
 * head icon and closes the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model;
using model.hero;
using COTK;
using COTK.Controllers;
using CYMEZO.Game;
using DrasaNia.Framework;
using ui;
using utils;


public class PopMainHeroFromListManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainHeroFromlList";
	
		
	
	protected PopFormationMenu menu;
	protected GameObject 		window;
	
	protected OnEvent 			setCallBack;
	protected OnEvent 			closeCallBack;

	public Transform 			parent;
	Configuration 				config;
	
	HeroContainer 				heroContainer;
	HeroHeadComponent 			hero;

	bool 						needMerge;
	
	/// <summary>
	/// Starts as an empty list, so a null third argument in open still shows the hint label instead
	/// of a campaign list.
	/// </summary>
	List<CampaignSource> 		campaignList = new List<CampaignSource>();
	

	void onOpenCompleted(GameObject go)
	{




	}
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;
		
	
		if (this.window != null)
		{
			
			window.transform.localPosition = new Vector3( 0 , 0 , -3000);
			
			
			menu = this.window.GetComponent<PopFormationMenu>();
			
			
			// The set and close handlers each call close(null) first and only then fire the
			// caller's callback.
			menu.registFormSetClick( new OnEvent(onSetClick) );
			menu.registMergeClick( new OnEvent(onMergeClick));
			
			menu.registCloseClick( new OnEvent(onClose) );
			
			
			
			initData();
			
			
			
			
		}
		
		
	}
	
	
	
	void onMergeClick( object arg )
	{
			
		// Takes the first fragment item whose HeroID matches the displayed hero. If there is none,
		// the method returns before the waiting indicator is started, so nothing is left spinning.
		ItemSource isource = SourceCache<ItemSource>.GetSourceList().ToList().Find(it => ( it.Type == ItemType.FRAGMENT && it.HeroID == heroContainer.Hero.HeroID ));
		if (isource == null)
		{
			return;
		}
		
		// The forge request carries a single fragment item (count 1) built from the matched item
		// id.
		Item fragment = ItemHelper.createItem( isource.ItemID , 1 );
		
		WaitingManager.getInstance().StartConnecting();
				
		// Registers this instance so its [Observer(NotifyType.HeroAdd)] method receives the
		// result. ForgeHeroDone undoes both this binding and the waiting indicator.
		ClientNotifier.Instance().Bind<PopMainHeroFromListManager>(this);
		DataSender.ForgeItem(fragment);
				
		
	}
	
	
	[Observer(NotifyType.HeroAdd)]
	public void ForgeHeroDone( GameEvent evt )
	{
	
		WaitingManager.getInstance().StopConnecting();
		ClientNotifier.Instance().Unbind<PopMainHeroFromListManager>(this);
		
		close( null );
		if (closeCallBack != null) {
			closeCallBack(null);
		}
		
	}
	
	void onClose( object arg)
	{
	
	
		
		close( null);
		
		if (closeCallBack != null) {
			closeCallBack(null);
		}
		
		
	}
	
	void onSetClick( object arg )
	{
	
	
		close(null);
		
		if (setCallBack != null) {
			// The caller receives whatever argument the menu passed with the set click.
			setCallBack( arg );
		}
		
	}


	void initData()
	{
	
	
		
		if( menu != null )
		{
			
			menu.setName( heroContainer.Hero.Data.Name );
			
			string str = string.Empty;
			if( heroContainer.type == ContainerType.HERO_FRAGMENT )
			{
				
				// Shows fragment progress, for example 7 owned of 10 needed gives "(7/10)".
				str = "(" + heroContainer.FragmentCount + "/" + heroContainer.FragmentTotal + ")";
				menu.setNum( str );
				
				if ( needMerge ) 
				{
					menu.btnMerge.SetActive( true );
					// With needMerge set, "(7/10)" leaves the merge button greyed and unclickable,
					// while "(10/10)" or more enables its collider and restores white.
					if (heroContainer.FragmentCount >= heroContainer.FragmentTotal)
					{
						menu.btnMerge.collider.enabled = true;
						NGUItools.SpriteChangeToColor( menu.btnMerge , Color.white , false );
					}
					else
					{
						menu.btnMerge.collider.enabled = false;
						NGUItools.SpriteChangeToGrey( menu.btnMerge , false );
					}
				}
				else
				{
					menu.btnMerge.SetActive( false );
				}
				
			}
			else
			{
				
			
			
				// For a full hero, the number is how many of the player's heroes share this
				// HeroID, for example two copies gives "2".
				str = string.Empty + LocalCache.Gamer.HeroList.FindAll( h=> h.Hero.HeroID == heroContainer.Hero.HeroID ).Count ;
				menu.setNum( str );
				
				menu.btnMerge.SetActive( false );
			}
			
			
			
			// The icon comes from ComponentCache under menu.IconPos, and destory hands it back
			// with Pool.
			hero = ComponentCache.GetInstance().Take<HeroHeadComponent>( menu.IconPos , string.Empty );
				
			List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
			
									
			parts.Add( HeroHeadComponent.HeroHeadPart.Background );
			parts.Add( HeroHeadComponent.HeroHeadPart.rarity );
			parts.Add( HeroHeadComponent.HeroHeadPart.prop ); 
			
			hero.setHeadWithArgs( heroContainer , parts );
									
			hero.gameObject.transform.localPosition = Vector3.zero;
			hero.gameObject.transform.localScale = Vector3.one;
			
			
			
			if( campaignList.Count > 0 )
			{
				
				menu.updateCampaignList( campaignList );
				NGUItools.ShowGameObject( menu.labelHint , false );
				
			}
			else
			{
				
				NGUItools.ShowGameObject( menu.labelHint , true );
				
			}
			
			
			
			
		}
		
		
	}
	
	
	
	

	

		 	
	/// <summary>
	/// arg must be a List&lt;object&gt; with at least five entries, in this order: set callback,
	/// close callback, campaign list, HeroContainer, merge flag. A null entry keeps the field's
	/// current value, and list[4] is unboxed as bool.
	/// </summary>
	public override void open( object arg )
	{

		if (arg != null) {
			
			List<object> list = (List<object>)arg;
			
			if (list[0] != null) {	
				setCallBack = (OnEvent)list[0];
			}
			
			if (list[1] != null) {
				closeCallBack = (OnEvent)list[1];
			}

			if (list[2] != null) {
				campaignList = (List<CampaignSource>)list[2];
			}
			
			if (list[3] != null) {
				heroContainer = (HeroContainer)list[3];
			}

			if( list[4] != null )
			{
				needMerge = (bool)list[4];
			}
		
		}
		
		UIManager.getInstance().openUI( UI_PREFAB , onOpenCompleted , onInstantiated , anchor );
		

	
	}
	public override void destory( object arg )
	{
	
		
		if( hero != null )
		{
			
			// Returns the head icon to the cache rather than destroying it, and clears the
			// reference so it is not pooled twice.
			ComponentCache.GetInstance().Pool<HeroHeadComponent>( hero.gameObject );
			hero = null;
			
		}
		
		if( menu != null )
		{
			
			menu.close();
			
		}
		
		GameObject.Destroy( gameObject );
	
		
	}
	

}
