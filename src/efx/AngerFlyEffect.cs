/*
 * Animates an anger orb from a world position to the fury gauge on the battle skill bar, and
 * credits the anger there. The constructor loads and hides the orb. Each onEffect call then waits
 * out timeDelay, raises the orb straight up for UP_TIME, and afterwards homes it frame by frame
 * onto the gauge. Once it is within 0.5 units, it adds the fury, runs onFlyOver and asks the
 * effect manager to remove it.
 */
using System;
using UnityEngine;
using utils;
using model;


namespace efx{
public class AngerFlyEffect : IGameEfx
{
	const float Origin_UP_DIS = 0.4f;
	const float UP_DIS = 0.8f;
	const float UP_TIME = 0.3f;
	const float TOTAL_TIME = 0.6f;
	
	Vector3 target_pos;
	Action onFlyOver;
	Vector3 originPos;
	
	int anger;
	
	Transform angerTrans;
	public float speed = 50f;
	
	float distanceToTarget;
	
	bool isUp;
	
	bool effectStart;
	
	float upBeginTime;
	
	float timeDelay;
	
	float startTime;
	
	UICamera uiCamera;
	
	
	
	
	public AngerFlyEffect(Vector3 originPos,int anger,Action onFlyOver=null,float timeDelay=0)
	{
	    this.originPos = originPos + new Vector3(0,Origin_UP_DIS,0);
		this.onFlyOver = onFlyOver;
		this.anger = anger;
		
		// Zero or negative anger uses the black variant.
		if(anger>0){
		    angerTrans = TransformUtil.getInstance().loadTransform("FX/nuqi");
		}else{
			angerTrans = TransformUtil.getInstance().loadTransform("FX/nuqi-black");
		}
		// Parented to the main camera so the orb moves with the camera.
		angerTrans.transform.parent = Camera.main.transform;
		angerTrans.position = this.originPos;
		
		
		uiCamera = GameManager.getInstance().battleManager.GetUIArena().uiCam;
		
		
		angerTrans.gameObject.SetActive(false);
		
		isUp = true;
		
		this.timeDelay = timeDelay;
		
		startTime= Time.time;
		
		
	}
	
	public override void onEffect ()
	{
		
		if(angerTrans==null || angerTrans.gameObject ==null){
			GameManager.getInstance().getEfxManager().removeEfx(this);
			return;
		}
		
		if(Time.time -startTime > timeDelay && !effectStart){
			upBeginTime = Time.time;
			effectStart = true;
			angerTrans.gameObject.SetActive(true);
		}else if(!effectStart){
			return;
		}
		
		if(isUp){
			if((Time.time-upBeginTime)>UP_TIME){
				isUp = false;
			}else{
				float intervalTime =  (Time.time-upBeginTime);
				// Linear rise: halfway through UP_TIME the orb is 0.4 above originPos, and it
				// reaches 0.8 at the end.
				angerTrans.position = originPos + new Vector3(0,UP_DIS,0) * intervalTime/UP_TIME  ;
			
			}
		}else {
		
		 // The gauge position is re-read every frame, from UI-camera world space to the screen and
		 // then to main-camera world space, so the target tracks camera moves.
		 target_pos = Camera.main.ScreenToWorldPoint(uiCamera.camera.WorldToScreenPoint(model.GameManager.getInstance().battleManager.skillBar.furyValue.transform.position));
	     angerTrans.LookAt(target_pos);
		
		float offset =  Mathf.Min(1,Vector3.Distance(angerTrans.position,target_pos) /Vector3.Distance(angerTrans.position,target_pos) ) * 2;
		angerTrans.rotation *= Quaternion.Euler(Mathf.Clamp(-offset,-42,42),0,0);
		
		float distance =  Vector3.Distance(angerTrans.position,target_pos);
		if(distance < 0.5){
			model.GameManager.getInstance().battleManager.skillBar.AddFuryWithEfx(anger);
			if(onFlyOver!=null){
				onFlyOver();
			}
			GameObject.Destroy(angerTrans.gameObject);
			GameManager.getInstance().getEfxManager().removeEfx(this);

		}
			// The step is capped by the remaining distance; for example, speed 50 in a 1/60 s
			// frame moves at most about 0.83 units.
			angerTrans.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime,distance),Space.Self);
		}
		
	
	}
	
	override public void onDestoryed ()
	{
		if(angerTrans !=null){
		  GameObject.Destroy(angerTrans.gameObject);
		}
	}
}}
