/*
 * Animates a dropped item. The box arcs out of a world position, waits on the ground for a click,
 * swells and rises, and pauses. It then flies to the hero or box slot of the battle UI, where the
 * UI count is bumped and the box is destroyed. onEffect runs one phase per call, checked in this
 * order: scale, reserve, pull-up, drop, idle. PullUp lets callers send the box off without a
 * click, and the request is queued until the drop lands.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CYMEZO.Game;
using utils;
using model;


namespace efx{
	public class DropBoxEffect : IGameEfx
	{
		private const float TOTAL_TIME = 0.6f;
		private const float SCALE_TIME = 0.2f;
		private const float LARGE_SCALE = 1.7f;
		
		private const float PULLUP_TIME = 0.1f;
		private const float RESERVE_TIME = 0.2f;
		
		private const float SCALE_UP_DIS = 0.4f;

	    private Vector3 originPos;
	    private Vector3 originDropPos;
	    
	    private float speedDefault = 1.5f;
	    private float grativityDefault = 5.5f;
		
		
		private Transform boxTrans;
		
		private float dropBeginTime;
		
		private float scaleBeginTime;
		
		private float reserveBeginTime;
		
		private float pullUpBeginTime;
		
		private float target_shift_x;
		
		private List<Action> dropCallBacks;
		private List<Action> pullUpCallBacks;
		
		private bool isPullUp;
		private bool moveOver;
		
		private bool isDrop;
		
		private Vector3 target_pos;
		
		private UIDropItem uiDropItem;
		
		private Item item;
		
		private bool isScale;
		private Vector3 originScale;
		
		private Vector3 pullUpScale;
		
		UIArena uiArena;
		
		private bool isReserve;

		public DropBoxEffect (Vector3 originPos, Item item,float target_shift_x = 0.5f,int panel=0)
		{
						this.item = item;
						boxTrans = TransformUtil.getInstance ().loadTransform ("FX/DropItem");
						uiDropItem = boxTrans.GetComponent<UIDropItem> ();
						uiDropItem.SetItem (item,panel);
		           
						uiArena = GameManager.getInstance ().battleManager.GetUIArena ();
						
						// The flight target is the UI slot projected through the UI camera to the
						// screen and back into main-camera world space; it is computed only once,
						// here.
						if (ItemHelper.IsHeroType (item)) {
								target_pos = Camera.main.ScreenToWorldPoint (uiArena.uiCam.camera.WorldToScreenPoint (uiArena.heroTrans.position));
						} else if (ItemHelper.IsItemType (item)) {
								target_pos = Camera.main.ScreenToWorldPoint (uiArena.uiCam.camera.WorldToScreenPoint (uiArena.boxTrans.position));
						} else {
								Debug.LogError("not vaild item");
						}

		                this.originPos = originPos;
						
						
		                this.target_shift_x = target_shift_x;
		
		                isPullUp = false;
		                moveOver = false;
		                
		                isDrop = true;
						
						isScale = false;
						
						if(boxTrans!=null){
							boxTrans.transform.parent = Camera.main.transform;
							boxTrans.position = originPos;
							
							originScale = boxTrans.localScale;
							
							dropBeginTime = Time.time;
						}
						

						dropCallBacks = new List<Action>();
						pullUpCallBacks = new List<Action>();
		}
		 private static readonly float MOVE_SPEED = 1.5f;

		public override void onEffect ()
		{

				if(boxTrans ==null || boxTrans.gameObject ==null){
					GameManager.getInstance().getEfxManager().removeEfx(this);
					return;
				}

				if(isScale){
					if((Time.time - scaleBeginTime) > SCALE_TIME){
						//anim over
						isScale = false;
						isReserve = true;
						reserveBeginTime = Time.time;
					}else{
						float intervalTime = Time.time -scaleBeginTime;
						// A linear swell over SCALE_TIME to 1.7 times originScale, while the box
						// rises 0.4 above the landing point.
						boxTrans.localScale = originScale * (1 + (LARGE_SCALE-1) * (intervalTime/SCALE_TIME));
						boxTrans.position = originDropPos + new Vector3(0,SCALE_UP_DIS,0) * (intervalTime/SCALE_TIME);
					}
				}else if(isReserve){
					if((Time.time -reserveBeginTime) >RESERVE_TIME){
						isReserve = false;
						// After the 0.2 s pause the pull-up starts, with no PullUp call needed.
						PullUpAct();
					}else{
						//don't move
					}
				}else if (isPullUp) {
						if ((Time.time - pullUpBeginTime) > PULLUP_TIME) {
								//pull up over
								foreach (Action attr in pullUpCallBacks) {
										attr ();
								}
								if (ItemHelper.IsHeroType (item)) {
									uiArena.AddHero ();
								} else if (ItemHelper.IsItemType (item)) {
									uiArena.AddBox ();
								} else {
										Debug.LogError ("not vaild item");
								}
								GameObject.Destroy (boxTrans.gameObject);
								GameManager.getInstance ().getEfxManager ().removeEfx (this);
								
						} else {
								float time = Time.time - pullUpBeginTime;
							    Vector3 speed = (target_pos - originDropPos);
							    // A straight-line flight from the landing point to target_pos over
							    // PULLUP_TIME, while the scale eases from the swollen size back to
							    // originScale.
							    boxTrans.position = originDropPos + speed * (time / PULLUP_TIME);
							    boxTrans.localScale = (PULLUP_TIME - time) / PULLUP_TIME * (pullUpScale - originScale) + originScale;
							    
						}
				} else if (isDrop) {
						if ((Time.time - dropBeginTime) > TOTAL_TIME) {
								//drop over
								isDrop = false;
								
								// The landing point is recorded for the swell and pull-up phases,
								// which both start from it.
								originDropPos = boxTrans.position;
								
								uiDropItem.PermitClick();
								
								foreach (Action attr in dropCallBacks) {
										attr ();
								}

						} else {
								// not drop over
							    float time = Time.time - dropBeginTime;
							    // The arc: x drifts by target_shift_x over the drop, and y = 1.5 t
							    // - 2.75 t^2. It peaks near 0.2 at about 0.27 s and ends about
							    // 0.09 below the start at 0.6 s.
							    float x = target_shift_x * time / TOTAL_TIME;
							    
							    float y = speedDefault * time - 0.5f * (grativityDefault * time * time);
							    
							    boxTrans.position = new Vector3(originPos.x+x, originPos.y + y, originPos.z);
						}
				} else {
					
					// The box stays idle on the ground until uiDropItem reports a click.
					if(uiDropItem.IsClick()){
						scaleBeginTime = Time.time;
						isScale = true;
					}
					
				}
				
		}
		
		public void AddPullUpCall(Action callBack){
			this.pullUpCallBacks.Add(callBack);
		}
		
		//用户调用的PullUp函数，回调事件加到队列中，防止在dropbox还没有落地时执行PullUpAct
		public void PullUp(){
			if(isDrop){
			    // While the box is still falling, PullUpAct is queued and runs when the drop
			    // lands.
			    dropCallBacks.Add(PullUpAct);	
			}else{
				// While the box is swelling, the call is dropped; the reserve phase starts the
				// pull-up anyway.
				if(!isScale){
					PullUpAct();
				}
				   
			}
		}
		
		private void PullUpAct(){
			// Guarded so that repeated calls, queued or direct, start the flight only once and
			// keep the first start scale.
			if(!isPullUp){
				isPullUp = true;
				pullUpBeginTime = Time.time;
				pullUpScale = boxTrans.localScale;
			}
		}

		override public void  onDestoryed ()
		{
				if (boxTrans != null) {
						GameObject.Destroy (boxTrans.gameObject);
				}
		}
	}
}
