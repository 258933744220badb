/*
 * Announces a feature unlocked by a level-up, described by a DeblockSource: its icon, name, and a
 * forward button when the source has a redirection. Timing matches the level-up popup: labels are
 * filled at instantiation, the text is hidden, an effect is spawned after 0.1 s, and Update
 * reveals the text and sets isStart after 1.5 s. The forward button works only after that reveal;
 * it pops main windows, follows the redirection and closes. destory also clears UIDataManager's
 * level-up unlock check flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ui;
using utils;
using CYMEZO.UIData;
using CYMEZO.Game;


public class PopMainLevelUpUnlockManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainLevelUpUnlockMenu";

	
	protected PopMainLevelUpMenu menu;
	protected GameObject 	window;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	
	float 					lastTime;
		
	DeblockSource unlockSource;

	GameObject 				efx;
	
	bool isStart = false;

	public override void destory( object arg )
	{
		
	
		// Cleared on every teardown, whichever button closed the popup.
		UIDataManager.getInstance().setNeedCheckLevelupUnlock( false );
		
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
				unlockSource = (DeblockSource)list[0];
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

			menu.registerForwardClick( new OnEvent( OnForwardClick ) );
			
			
			menu.registerCloseClick( new OnEvent(OnCloseClick) );
		
			
		
			
			
			MenuLoaded = true;
			needRefresh = true;
			
			
			
			lastTime = Time.time;
			
			
			initData();
		}
		
		
	}

	
	void Update()
	{
		
	
		// Runs once: e.g. opened at 20.0, the text is shown and forwarding allowed on the first
		// frame after 21.5.
		if( needRefresh &&  Time.time - lastTime > 1.5f )
		{
			
			menu.showTxt( true );
			
			needRefresh = false;
			isStart = true;
			
		}
		
		
		
		
	}
	
	void OnCloseClick(  object arg  )
	{
		// Closing is allowed only when there is no source or its redirection is null or NONE. When
		// a redirection exists, this click does nothing and forward is the way out. There is no
		// isStart gate here.
		if( unlockSource != null )
		{
			
			if( unlockSource.Redirection == null || unlockSource.Redirection.Type == RedirectionType.NONE )
			{
				close( null );
				
			}
			
			
		}
		else
		{
			
			close( null );
			
			
			
		}
		
		
		


		

		
	}
	
	
	void OnForwardClick(  object arg  )
	{
		
	
		// Forward clicks during the first 1.5 s are ignored.
		if( !isStart ) return;
		
		
		
		if( unlockSource != null )
		{
		
			// Main windows are popped before redirecting, and close runs afterwards, with or
			// without a source.
			MainUIManager.getInstence().popWindows( string.Empty );
			RedirectionManager.UIRedirection( unlockSource.Redirection , null );
			
		}

		close( null );

		
	}
	
	
	
	
	
	void initData()
	{
	
		
		if( menu != null )
		{
			
			if( unlockSource != null )
			{
				
				
				// A null Image falls back to the sprite name "0".
				if( unlockSource.Image == null )
				{
					
					menu.imgIcon.GetComponent<UISprite>().spriteName = "0";
				}
				else
				{
					
					menu.imgIcon.GetComponent<UISprite>().spriteName = unlockSource.Image;
					
				}
				
			
			menu.setDesc( unlockSource.Name);
			
			
			// The forward button's visibility uses the same redirection test as OnCloseClick, so a
			// hidden forward button coincides with close being allowed.
			if( unlockSource.Redirection == null || unlockSource.Redirection.Type == RedirectionType.NONE )
			{
				menu.btnForward.SetActive( false );
				
				
			}
			else
			{
				
				menu.btnForward.SetActive( true );
							
				
			}
						
				
				
			}
			else
			{
				
				
				menu.btnForward.SetActive( false );
				
			}
			
			
			
			menu.showTxt( false );		
			
			
			
			// Invoked by name, as in the level-up popup, so initEfx must keep this exact name.
			Invoke("initEfx" , 0.1f );
			
			
		}
		
		
		
		
	}
	
	
	void initEfx()
	{
		
   		efx = ((GameObject)GameObject.Instantiate(Resources.Load("FX/qizhi")));
		efx.transform.parent = menu.bg.transform;
		efx.transform.localPosition = Vector3.zero;
		efx.transform.localScale = Vector3.one;
		
		
		
	}
	
	

}
