//该动画包含了特效动画，一段动画对应一段特效动画以及一些特效逻辑
using UnityEngine;
using System.Collections.Generic;
using System;


namespace animation.anims {
/// <summary>
/// Extends a main clip with attached objects. anims maps each Transform to a clip name played
/// alongside the main one; an empty name means the object is only shown and hidden. fxanims maps
/// effect objects to a normalized start and end time. Attached objects stay hidden until play,
/// which shows them and registers once events that show each effect at its start time and hide it
/// at its end.
/// </summary>
public class MultiAnim :SingleAnim{
	protected Dictionary<Transform,string> anims;
	protected Dictionary<Transform,KeyValuePair<float,float>> fxanims;



	public MultiAnim(Transform animObj, string animName,Dictionary<Transform,string> anims,Dictionary<Transform,KeyValuePair<float,float>> fxanims) :base(animObj, animName) {
		this.anims = anims;
		this.fxanims = fxanims;

		// All attached objects begin hidden. The dictionaries are held by reference, so later
		// addAnim and addFXAnim calls write into the caller's dictionaries.
		foreach (var item in anims) {
			item.Key.gameObject.SetActive(false);		
		}


		foreach (var item in fxanims) {
			item.Key.gameObject.SetActive(false);		
		}
	}

	public override void setSpeed(float speed) {
		base.setSpeed(speed);
		foreach (var anim in anims) {
			if (!anim.Value.Equals(string.Empty)) {
				anim.Key.animation[anim.Value].speed = speed;
			}
		}
	}

	public void addFXAnim(Transform animObj, float startTime,float endTime) {
		KeyValuePair<float,float> time=new KeyValuePair<float,float>(startTime,endTime);
		// Dictionary.Add throws if the Transform is already registered.
		fxanims.Add(animObj,time);
	}
	public void addAnim(Transform animObj, string animName) {
		this.anims.Add(animObj, animName);
	}

	public override void setWrapMode(WrapMode mode) {
		// Exceptions from the main or attached clips are logged rather than thrown.
		try{
		base.setWrapMode(mode);
		
		foreach (var anim in anims) {
			
			if (!anim.Value.Equals(string.Empty)) {
				anim.Key.animation[anim.Value].wrapMode = mode;
			}
		}
		}catch(Exception e){
			Debug.LogException(e);
		}
	}
	
	public override void stop() {
		base.stop();
		foreach (var anim in anims) {
			if (!anim.Value.Equals(string.Empty)) {
				anim.Key.animation.Stop(anim.Value);
			}
			anim.Key.gameObject.SetActive(false);
		}
		foreach (var item in fxanims) {
			item.Key.gameObject.SetActive(false);	
		}
	}

	public override void play() {
		base.play();

		//遍历配件

		foreach (var anim in anims) {
			anim.Key.gameObject.SetActive(true);
			if (!anim.Value.Equals(string.Empty)) {
				anim.Key.animation[anim.Value].speed=this.animSpeed;
				anim.Key.animation.CrossFade(anim.Value);
			}
		}



		foreach (var item in fxanims) {

					// Each play builds a new wrapper, which hides the effect at once, and
					// registers fresh once handlers, since once handlers are dropped after they
					// fire.
					Wraper wrap = new Wraper (item.Key);

						AddOnceEvent (item.Value.Key, new AnimEventHandler (wrap.Acitve));
				
						AddOnceEvent (item.Value.Value, new AnimEventHandler (wrap.UnAcitve));

				
		}
	
	}

	public override void pause() {
        // The guard keeps a second pause from overwriting the saved position; effect objects are
        // hidden either way.
        if (paused==false) {
            base.pause();
            
            //遍历配件
            foreach (var anim in anims) {
                if (!anim.Value.Equals(string.Empty)) {
                    anim.Key.animation[anim.Value].speed = 0;
                }
                anim.Key.gameObject.SetActive(false);
            }
            
        }
      

		foreach (var item in fxanims) {
			
			item.Key.gameObject.SetActive(false);	
			
		}

	
	}

	public override void restore() {
        // Saved first because base.restore clears paused.
        bool wasPaused = paused;
        if (paused) {
            base.restore();
            foreach (var anim in anims) {
                anim.Key.gameObject.SetActive(true);
                if (!anim.Value.Equals(string.Empty)) {
                    anim.Key.animation[anim.Value].normalizedTime = pauseRatio;
                    anim.Key.animation[anim.Value].speed = this.animSpeed;
                }
            }

        }
        
        foreach (var item in fxanims) {
            // An effect is shown again only if the saved position lies in its window: with a
            // window of 0.2 to 0.6, pausing at 0.4 brings it back and pausing at 0.7 does not.
            if (wasPaused && pauseRatio >= item.Value.Key && pauseRatio <= item.Value.Value) {
                item.Key.gameObject.SetActive(true);
            }
        }
	
	}

	public void fxObjVisible (bool isVisible)
	{
			
			foreach (var anim in anims) {
					anim.Key.gameObject.SetActive (isVisible);
			}
			
			foreach (var item in fxanims) {
					
					item.Key.gameObject.SetActive (isVisible);	
					
			}
	}


	private class Wraper
	{
			Transform animOwner;
			public Wraper (Transform animOwner)
			{
					this.animOwner = animOwner;
					animOwner.gameObject.SetActive (false);
			}

			public void Acitve ()
			{
					animOwner.gameObject.SetActive (true);
			}
			public void UnAcitve ()
			{
					animOwner.gameObject.SetActive (false);
			}
	}
}
}
