/*
 * Lets the player pick a nickname, prefilled with a random first-name plus last-name combination.
 * open stores a single confirm callback and loads the prefab. onInstantiated wires close, confirm
 * and random buttons, and initData rolls an initial name through OnRandomClick. Confirm reads the
 * input text, closes, and passes that string to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using model;
using ui;

public class PopMainNickNameManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainNickNameMenu";

	
	protected PopMainNickNameMenu menu;
	protected GameObject 	window;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	
	float 					lastTime;
		
	OnEvent            		buttonConfirmClick;
	

	/// <summary>
	/// One generator per popup instance, so repeated rerolls draw from a single sequence.
	/// </summary>
	System.Random random=new System.Random();
	


	public override void destory( object arg )
	{
		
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
				buttonConfirmClick = (OnEvent)list[0];
			}
			
			
					
		}
		
		string[] ss = new string[1];
		ss[0] = UI_PREFAB;
		
		OnInstantiateOver[] oio = new OnInstantiateOver[1];
		oio[0] = new OnInstantiateOver( onInstantiated );


		UIManager.getInstance().openUI( ss , onOpenCompleted , oio , anchor, true);
		
		
	}
	
	void onOpenCompleted(GameObject go)
	{




		
		
	}
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;
		
		if (this.window != null)
		{
			
			
			menu = this.window.GetComponent<PopMainNickNameMenu>();
		
			
			
			
			// The close button goes straight to close, and the confirm callback is not called.
			menu.registerCloseClick( new OnEvent(close) );
			
			menu.registerConfirmClick( new OnEvent(OnConfirmClick) );
			menu.registerRandomClick( new OnEvent(OnRandomClick) );
			
			

			
			MenuLoaded = true;
			needRefresh = true;
			
			
			
			initData();
			
		}
		
		
	}
	
	
	void initData()
	{
	
		
		if( menu != null )
		{
			
			OnRandomClick( null );
		
		}
		
		
		
	}
	
	void OnRandomClick( object arg )
	{

		if( menu != null )
		{
			
			// Next() is non-negative, so the modulo falls in 0..Length-1; for example 17 % 5 gives
			// 2. Both name arrays must be non-empty, or the modulo by zero throws.
			int index = random.Next() % (FirstNameConstants.FIRSTNAME.Length);
			
			int index2 = random.Next() % (FirstNameConstants.LASTNAME.Length);
			
			// The two parts are joined with no separator, and the player may edit the result
			// before confirming.
			menu.InputName.value = FirstNameConstants.FIRSTNAME[index]+FirstNameConstants.LASTNAME[index2];
			
		}

	}
	
	void OnConfirmClick( object arg )
	{
	
	
		if( menu != null )
		{
			
			
			// Captured before close(null), so the callback still gets the text even though the
			// menu is closed first.
			string name = menu.InputName.value;
		
			
			
			close( null );
			
			if (buttonConfirmClick != null) {
				buttonConfirmClick(name);
			}
		}
		
	}
	
	
	

}
