/*
 * Shows energy information: today's energy purchases against the VIP allowance, server time, the
 * time of the next restored point, the time energy will be full, and the restore interval.
 * initData fills every label once when the prefab is instantiated. Update then refreshes only the
 * server time about once per second.
 */
using System;
using UnityEngine;
using CYMEZO.Game;
using utils;
using model;
using ui;

public class PopMainPhyManager : PopManager
{
	
	protected const string UI_PREFAB = "PopMainPhyMenu";

	
	protected PopMainPhyMenu menu;
	protected GameObject 	window;
	protected bool 			needRefresh;
	protected bool			MenuLoaded;
	
	float 					lastTime;
		
	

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
		
		string[] ss = new string[1];
		ss[0] = UI_PREFAB;
		
		OnInstantiateOver[] oio = new OnInstantiateOver[1];
		oio[0] = new OnInstantiateOver( onInstantiated );

		UIManager.getInstance().openUI( ss , onOpenCompleted , oio , anchor ,true );		
		
	}
	
	void onOpenCompleted(GameObject go)
	{



		
		
		
		
	}
	
	void onInstantiated(GameObject window)
	{
	
		
		this.window = window;
		
		if (this.window != null)
		{
			
			menu = this.window.GetComponent<PopMainPhyMenu>();
		
			
	
			
			menu.registerCloseClick( new OnEvent(close) );
			
		
			
			
			MenuLoaded = true;
			needRefresh = true;
			

			
			
			
			initData();
			
		}
		
		
	}
	
	void Update()
	{
		
		
		
		
		
		
		
		// Only the clock label is refreshed here; the next and full times stay as initData
		// computed them.
		if( Time.time - lastTime > 1.0f )
		{
			
			lastTime = Time.time;
			
			menu.setNow( LocalCache.Server.ServerTime.ToShortTimeString() );
			
			
		}
		
		
		
		
	}
	
	

	
	
	void initData()
	{
	
		
		if( menu != null )
		{
			
				int times = LocalCache.Gamer.DailyBuyEnergyTimes;
				
				// Shown as used/allowed, for example 2 purchases with an allowance of 5 gives
				// "2/5".
				int costtimes =  Calculation.Instance().GetDailyBuyEnergyTimes(LocalCache.Gamer.VIPLevel);
				
				menu.setBuyTimes( times + "/" + costtimes );
				
			
				
				
			menu.setNow( LocalCache.Server.ServerTime.ToShortTimeString() );
				
				
				
			// Seconds covering all missing points; with 10 points missing and 360
			// seconds per point this is 3600.
			int times2 = (LocalCache.Gamer.MaxEnergy - LocalCache.Gamer.Energy)  * GlobalVar.EnergyRestoreDuration;
			
			
			// With energy at or above max, both next and full show the current server time.
			if( times2 <= 0 )
			{
				
					
				menu.setNext( LocalCache.Server.ServerTime.ToShortTimeString() );
				menu.setFull( LocalCache.Server.ServerTime.ToShortTimeString() );
				
			}
			else
			{
				
				// The first missing point arrives at NextEnergyRestoreTime, so one interval is
				// subtracted. With 10 points missing at 360 s, full = next restore time + 3240 s.
				DateTime jieguo2 =  (LocalCache.Gamer.NextEnergyRestoreTime).AddSeconds( times2 - GlobalVar.EnergyRestoreDuration );
				
				
				menu.setNext( LocalCache.Gamer.NextEnergyRestoreTime.ToShortTimeString() );
				menu.setFull( jieguo2.ToShortTimeString() );
				
				
			}

				
				menu.setLabelGap( GlobalVar.EnergyRestoreDuration + string.Empty + TxtConstants.TXT_SECOND );
			
			
			
			
		}
		
		
		
		
	}
	
	
	
	
	

}
