/*
 * Announces a level-up using level and energy strings passed in by the caller, plus the name of
 * any formation unlocked at the player's current level. open stores up to three strings and loads
 * the prefab. onInstantiated records the time and fills the labels through initData, which hides
 * the text and schedules a particle effect 0.1 s later. Update reveals the text after 1.5 s and
 * sets isStart; close clicks are ignored until then. destory removes the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using ui;
using CYMEZO.Game;
using DrasaNia.Framework;
using utils;
using model;


public class PopMainLevelUpManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainLevelUpMenu";

	
	protected PopMainLevelUpMenu menu;
	protected GameObject 	window;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	
	float 					lastTime;
		
	string           		labelLv;
	string           		labelEnergy;
	string           		labelMaxEnergy;

	GameObject 				efx;
	
	/// <summary>
	/// Stays false until Update reveals the text, and gates OncloseClick.
	/// </summary>
	bool isStart = false;

	public override void destory( object arg )
	{

		if ( efx != null ) 
		{
			GameObject.Destroy( efx );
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
				labelLv = (string)list[0];
			}
			
			if (list[1] != null) {	
				labelEnergy = (string)list[1];
			}
			
			
			if (list[2] != null) {	
				labelMaxEnergy = (string)list[2];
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


		
		
		
		
	}
	
	
	
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;
		
		if (this.window != null)
		{
			
			
			menu = this.window.GetComponent<PopMainLevelUpMenu>();
		
			menu.registerCloseClick( new OnEvent(OncloseClick));
		
			
			MenuLoaded = true;
			needRefresh = true;
			
			
			
			lastTime = Time.time;
			
			initData();
		}
		
		
	}
	
	void OncloseClick(  object arg  )
	{
		
	
		// A close click before the 1.5 s reveal does nothing.
		if( isStart )
		{
			
			
			close( null );
			
		}
		

		
	}
	
	void Update()
	{
		
	
		// needRefresh is cleared here, so the reveal happens once. For example, if instantiated at
		// Time.time 10.0, the text shows on the first frame after 11.5.
		if( needRefresh &&  Time.time - lastTime > 1.5f )
		{
			
			menu.showTxt( true );
			
			needRefresh = false;
			isStart = true;
			
		}
		
		
		
		
	}
	
	
	void initData()
	{
	
		
		if( menu != null )
		{
			
			menu.setLv( labelLv );
			
			menu.setEnergy( labelEnergy );
			
			menu.setMaxEnergy( labelMaxEnergy );
			
			
			string str = string.Empty;
			
			
			// Takes the first formation whose RequireLevel equals the player's level; with no
			// match, the formation label is set to an empty string.
			List<CYMEZO.Game.FormationSource> fsList = (List<FormationSource>)SourceCache<FormationSource>.GetSourceList();
			
			FormationSource fs = fsList.Find( f => f.RequireLevel == LocalCache.Gamer.Level );
			
			
			if( fs != null ) 
			{
				
				str = TxtConstants.TXT_UNLOCK + fs.Name;
				
			}
			
			
			
			
			menu.setFormation( str );
			
			
			
			
			
			
			
			
			menu.showTxt( false );		
			
			
			
			// Invoke looks up the method by name, so renaming initEfx would silently stop the
			// effect.
			Invoke("initEfx" , 0.1f );
			
			
		}
		
		
		
		
	}
	
	
	void initEfx()
	{
		
   		// The effect is parented under menu.bg with local position and scale reset. destory
   		// destroys it explicitly.
   		efx = ((GameObject)GameObject.Instantiate(Resources.Load("FX/qizhi")));
		efx.transform.parent = menu.bg.transform;
		efx.transform.localPosition = Vector3.zero;
		efx.transform.localScale = Vector3.one;
		
		
		
	}
	
	

}
