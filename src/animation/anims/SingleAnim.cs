/*
 * Wraps one named clip on a Transform's Animation component and lets callers attach handlers at
 * normalized points of the clip. The constructor finds or adds an AnimationCallbacks component on
 * the same object. AddLastingEvent and AddOnceEvent add an AnimationEvent to the clip that calls
 * onEvent with a unique key, then register the handler under that key, so playing the clip drives
 * AnimationCallbacks dispatch. pause saves the normalized position and freezes the clip at speed
 * 0; restore writes that position back and reapplies the stored speed.
 */
using UnityEngine;
using System;
using animation.anims;

namespace animation.anims{
	// 主体单模型动画
	public class SingleAnim :IAnim{
		protected Transform animObj;
		protected string animName;
		protected float pauseRatio;

		protected float animSpeed=1;

		protected AnimationCallbacks heroModel3dAnimEvent;

		protected bool paused;

		protected string mark;

		public SingleAnim(Transform animObj, string animName) {
			this.animObj = animObj;
			this.animName = animName;
			// A fresh GUID prefix keeps the event keys of separate instances apart, even when they
			// share an object and clip.
			this.mark = System.Guid.NewGuid().ToString();
			pauseRatio = 0;
			if (animObj != null && animObj.gameObject.GetComponent<AnimationCallbacks>() == null) {
				heroModel3dAnimEvent = animObj.gameObject.AddComponent("AnimationCallbacks") as AnimationCallbacks;
			}
			else if (animObj != null)
			{
				heroModel3dAnimEvent = animObj.gameObject.GetComponent<AnimationCallbacks>();
			}
		}

		public float getSpeed() {
			if (animObj!=null) {
				return animObj.animation[animName].speed;
			}
			return 1;
		}
		
		private Color initCol;
        private TweenColor tween;
		private float startTime;
		private float endTime;

		public void setTwinkle (float startTime, float endTime)
		{
			
				this.startTime = startTime;
				this.endTime = endTime;
	
					initCol = this.animObj.renderer.material.color;
					
					tween=animObj.gameObject.AddComponent<TweenColor>();
					
						// from and to start out equal, so the ping-pong shows no visible change
						// until StartTwinkle sets the target to white.
						tween.from=initCol;
						tween.to=initCol;
 
					
					tween.method=UITweener.Method.EaseIn;
					
					tween.style=UITweener.Style.PingPong;	
					
					// Half the window per ping-pong leg, so one round trip covers it. The window
					// is normalized against the clip's length.
					tween.duration=animObj.animation[animName].length*(endTime-startTime)/2;
					
					AddLastingEvent(startTime,StartTwinkle);
					
					AddLastingEvent(endTime,EndTwinkle); 
					
		}
		
		private void StartTwinkle()
		{
			if (tween!=null)
            {
                
                tween.from=initCol;
                tween.to=Color.white;
                tween.method=UITweener.Method.BounceIn;
                tween.ResetToBeginning();
				tween.Play();
					
            }
			
		}
		
		private void EndTwinkle()
		{
			if (tween!=null)
			{ 
				// Setting both ends back to the original colour leaves the tween running but flat.
				tween.from=initCol; 
				tween.to=initCol;
			}
		} 

		public string getName ()
		{
				return animName;
		}

		public Transform getOwner ()
		{
				return animObj;
		}

		public virtual void setSpeed(float speed) {
			this.animSpeed = speed;
			if (animObj!=null) {
				animObj.animation[animName].speed = animSpeed;
			}
		}

		public virtual float getTotalTime() {
			if (animObj != null) {
				return animObj.animation[animName].length;
			}
			return 0;
		}

		public virtual void AddLastingEvent(float KeyTime, AnimEventHandler animEventH) {
			
			// Times above 1 are ignored; the time becomes a whole percentage, so 0.257 becomes 25.
			if (KeyTime <= 1) {
				
				int keytime = (int)(KeyTime*100);
				string eventKey = AddAnimEventToClip(keytime); 

				heroModel3dAnimEvent.AddLastingAnimEvent(eventKey, animEventH);
			}
			
		}
		

		public virtual void AddOnceEvent(float KeyTime, AnimEventHandler animEventH) {
				if (KeyTime <= 1) {
						int keytime = (int)(KeyTime*100);
						string eventKey = AddAnimEventToClip (keytime); 
						heroModel3dAnimEvent.AddOnceAnimEvent (eventKey, animEventH);
				}
		}

		protected string AddAnimEventToClip(int keyTime)
		{
			try {
				// For example, keyTime 50 on a 2-second clip puts 100 in the key name and places
				// the event at 1.0 seconds.
				int time=(int)(keyTime*animObj.animation[animName].length);
				string KeyName=mark+string.Format("{0}:{1}",animName,time);
				// The clip event is added only for a key not yet registered. Keys stay registered
				// after their once handlers fire, so repeated plays do not stack clip events.
				if (!heroModel3dAnimEvent.hasAdded(KeyName)) {
					AnimationEvent evnt = new AnimationEvent();
					// When the event's time is reached, Unity calls a method of this name on the
					// object's components and passes stringParameter; AnimationCallbacks.onEvent
					// receives it.
					evnt.functionName = "onEvent";
					evnt.time = (((float)keyTime) / 100.0f) * animObj.animation[animName].length;
                                        evnt.stringParameter = KeyName;
					animObj.animation[animName].clip.AddEvent(evnt);
				}
				return KeyName;
			} catch (Exception e) {
				Debug.Log(animName+" not exist");
				Debug.LogException(e);
			}
			return string.Empty;
		}

		public virtual void setWrapMode(WrapMode mode){
			try{
				if (animObj==null || animObj.animation[animName]==null) {
					Debug.Log("null animation: "+animName);
				}

			if (animObj != null && animObj.animation[animName] != null) {
				animObj.animation[animName].wrapMode = mode;
			}
			}catch(Exception e) {
				Debug.LogException(e);
			}

		}

		public virtual void play() {
			pauseRatio = 0;
			if (animObj!=null) {
				animObj.animation[animName].speed=this.animSpeed;
				paused = false;
				// Cross-fades over 0.1 seconds and stops every other clip on the component.
				animObj.animation.CrossFade(animName,0.1f,PlayMode.StopAll);
			}
		}

		public virtual void stop() {
			if (animObj!=null) {
				// Stopping only freezes the clip at speed 0 and resets the twinkle colour.
				animObj.animation[animName].speed=0;
				
			}
			
			EndTwinkle();
		}

		public virtual void pause() {
			if (!paused&&animObj != null) {
				pauseRatio = animObj.animation[animName].normalizedTime;
				animObj.animation[animName].speed = 0;
                                paused = true;
			}
		}

		public virtual void restore() {
			if (paused) {
                                // animObj is needed here, and paused only becomes true in pause
                                // when animObj is set.
                                animObj.animation[animName].normalizedTime = pauseRatio;
				animObj.animation[animName].speed = this.animSpeed;
                              paused = false;
			}
		}
                
		public virtual bool isPlaying() {
			if (animObj!=null) {
				return animObj.animation.isPlaying;
			}
			return false;
		}
               
		public virtual bool isOnce() {
			if (animObj!=null && animObj.animation[animName].wrapMode == WrapMode.Once) {
				return true;
			}
			return false;
		}
		
	}
}
