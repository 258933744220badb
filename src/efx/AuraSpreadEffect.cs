/*
 * Shows the boss skill aura on a hero for 0.8 s after a start delay, then fires the completion
 * callback. The delay is timed from the first onEffect call, and the aura is created once under
 * heroCenter. onDestoryed both destroys the aura and runs OnSpreadOver, so the callback fires
 * whenever the effect is torn down.
 */
using System;
using UnityEngine;
using model;

namespace efx{
public class AuraSpreadEffect : IGameEfx
{
	Transform heroCenter;
	
	GameObject auraEfx;
	float delayTime;
	
	Action  OnSpreadOver;
	float startTime = -1;
	
	float startDelay;
	
	
	public AuraSpreadEffect(Transform heroCenter ,Action onSpreadOver,float timeDelay)
	{
		this.heroCenter = heroCenter;
		delayTime = 0.8f;
		OnSpreadOver = onSpreadOver;
		startDelay = timeDelay;
	}
	
	public override void onEffect ()
	{
		
		if(startTime <0){
			startTime = Time.time;
		}
		
		if(Time.time -startTime < startDelay){
			return ;
		}
		
		if(auraEfx ==null){
			auraEfx = GameObject.Instantiate(Resources.Load("hero/FX/bossskill")) as GameObject;
			if(auraEfx !=null){
			   auraEfx.transform.parent =heroCenter;
		       auraEfx.transform.localPosition = Vector3.zero;
			}
		}
		
		if(Time.time - startTime >=  delayTime + startDelay){
			GameManager.getInstance().getEfxManager().removeEfx(this);
		}
		
		
		
	}
	
	override public void onDestoryed ()
	{
		if(auraEfx!=null){
			GameObject.DestroyImmediate(auraEfx);
		}
		
		if(OnSpreadOver!=null){
			OnSpreadOver();
		}
		
	}
}}
