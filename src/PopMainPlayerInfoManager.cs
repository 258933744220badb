/*
 * Shows the player's profile: nickname, code, level, experience within the current level, the
 * power of formation 1, and the head icon of that formation's leader. open loads two prefabs, the
 * menu and a head-prefab holder, each with its own callback that sets a loaded flag. Update waits
 * for both flags, then builds the head icon once through initHead. The nickname button forwards to
 * the caller, and refreshName lets the caller update the name label afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using model;
using model.hero;
using utils;
using CYMEZO.Game;
using ui;

public class PopMainPlayerInfoManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainPlayerInfoMenu";
	protected const string HEROITEM_PREFAB = "heroHeadPrefab";
	
	
	protected PopMainPlayerInfoMenu menu;
	protected GameObject 	window;
	/// <summary>
	/// Filled from heroList.atlasPrefab; initHead instantiates element 0.
	/// </summary>
	protected GameObject[]  heroItems;
	protected HeroHeadPrefab  heroList;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	protected bool			HeadLoaded;
	
	float 					lastTime;
		
	OnEvent            		buttonNickNameClick;
	




	public override void destory( object arg )
	{
		
		if( heroList != null )
		{
			heroList.close();
		}
		
		if( menu != null )
		{
			menu.close();
		}

		GameObject.Destroy( gameObject );
	}
	
	public override void open( object arg )
	{
		
		if (arg != null) {	
			
			List<object> list = (List<object>)arg;
			
			if (list[0] != null) {	
				buttonNickNameClick = (OnEvent)list[0];
			}
			
			
					
		}
		
		string[] ss = new string[2];
		ss[0] = UI_PREFAB;
		ss[1] = HEROITEM_PREFAB;
		
		OnInstantiateOver[] oio = new OnInstantiateOver[2];
		oio[0] = new OnInstantiateOver( onInstantiated );
		oio[1] = new OnInstantiateOver( onHeroItemInstantiated );
		
		UIManager.getInstance().openUI( ss , onOpenCompleted , oio , anchor ,true );		
		
		
	}
	
	void onOpenCompleted(GameObject go)
	{




		
		
		
	}
	
	void Update()
	{
		// The two prefabs may finish loading in either order, so the head is built only on the
		// first frame where both flags are set, and needRefresh then stops repeats.
		if( needRefresh && MenuLoaded && HeadLoaded )
		{
			
			needRefresh = false;
			
			initHead();
			
		}
	}
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;
		
		if (this.window != null)
		{
			
			
			menu = this.window.GetComponent<PopMainPlayerInfoMenu>();
		
			
			
			menu.registerCloseClick( new OnEvent(close) );
			
			menu.registerNickNameClick( new OnEvent(OnNickNameClick) );
			
			MenuLoaded = true;
			needRefresh = true;
			
			initData();
			
		}
		
		
	}
	

	void onHeroItemInstantiated(GameObject heroItem)
	{
		
		
		if( heroItem != null )
		{
			
			heroList = heroItem.GetComponent<HeroHeadPrefab>();
			heroItems =  heroList.atlasPrefab;
			
			
			
			HeadLoaded = true;
		}
			
	}
	
	
	
	void initData()
	{
	
		
		if( menu != null )
		{
			
			menu.setNickName( LocalCache.Gamer.Name );
			
			menu.setID( LocalCache.Gamer.Code );
			
			
			
			menu.setLV( LocalCache.Gamer.Level + string.Empty );
			
			
			
			
			// Both thresholds use the same extra arguments, null and 100.
			int Expcurrent = Calculation.Instance().GetLevelExp(LocalCache.Gamer.Level , ExpType.Gamer, null , 100);
            int ExpNext = Calculation.Instance().GetLevelExp(LocalCache.Gamer.Level + 1, ExpType.Gamer, null , 100);
			

			
			// Shows progress inside the level. For example, thresholds 1000 and 1500 with 1200 exp
			// gives "200/500"; a next threshold of zero or less shows "-/-".
			if( ExpNext > 0 )
			{
				
				menu.setExp( (LocalCache.Gamer.Exp - Expcurrent) +  "/" +  (ExpNext - Expcurrent ) );
				
			}
			else
			{
				menu.setExp( "-/-" );		
			}
			
			
			
			
			// Power is computed from formation 1, the same formation whose leader initHead
			// displays.
			List<HeroContainer> hcList = HeroHelper.GetHeroList(LocalCache.Gamer, 1);
			int power = utils.Calculator.calculatorFormationPower( hcList );
				
			menu.setPower( power  + string.Empty);
			
			
			
		}
		
		
		
	}

	
	void initHead()
	{
	
		
		if( menu != null )
		{
		
			// A fresh instance, not pooled. Its collider is disabled so the icon takes no clicks.
			GameObject gameObjectIcon = (GameObject) GameObject.Instantiate(heroItems[0]);
			if (gameObjectIcon != null)
			{
				HeroHeadComponent headIcon = gameObjectIcon.GetComponent<HeroHeadComponent>();
				
						HeroContainer hc = HeroHelper.GetHeroListLeader(LocalCache.Gamer, 1);
				
				headIcon.setHeadWithArgs(hc, null);
				
				
				gameObjectIcon.collider.enabled = false;
			
			
				menu.setIcon( gameObjectIcon);
				
			}
			
			
			
		}
		
		
		
	}
	
	/// <summary>
	/// Uses menu without a null check, so it should be called only after the menu prefab has
	/// loaded.
	/// </summary>
	public void refreshName()
	{
		menu.setNickName( LocalCache.Gamer.Name );	
	}
	
	
	void OnNickNameClick( object arg )
	{
	
		
		
		
		
		// Unlike the other buttons, this does not close the popup before calling back.
		if (buttonNickNameClick != null) {
			buttonNickNameClick(null);
		}
		

		
	}
	
	
	

}
