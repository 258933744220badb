/*
 * Dispatches animation clip events to registered handlers by string key. AddLastingAnimEvent and
 * AddOnceAnimEvent create a key's AnimEventSets on first use and then add the handler to it.
 * onEvent runs every handler for the key, lasting ones first, and then drops the once handlers.
 * Keys are never removed, so hasAdded stays true for a key after its once handlers are gone.
 */
using UnityEngine;
using System.Collections.Generic;
using animation.anims;

public class AnimationCallbacks : MonoBehaviour
{
		private Dictionary<string,AnimEventSets> existEvents;



		public AnimationCallbacks ()
		{
				existEvents = new Dictionary<string, AnimEventSets> ();
		}

	public bool hasAdded(string key){
		return existEvents.ContainsKey (key);	
	}

	//动画按键结束后一直存在的动画事件
		public void AddLastingAnimEvent (string key, AnimEventHandler animEvent)
		{
				if (!existEvents.ContainsKey (key)) {
						existEvents.Add (key, new AnimEventSets ());
				}
					// A handler already in the list is not added again; by delegate equality, the
					// same method on the same target counts as a duplicate.
					if (existEvents [key].existLastingEvents.IndexOf (animEvent) == -1) {
                            existEvents[key].existLastingEvents.Add(animEvent);		
                    }
		}

		//动画按键结束后只执行一次的动画事件
		public void AddOnceAnimEvent (string key, AnimEventHandler animEvent)
		{
				if (!existEvents.ContainsKey (key)) {
						existEvents.Add (key, new AnimEventSets ());
				}

					if (existEvents [key].existOnceEvents.IndexOf (animEvent) == -1) {
                            
                            existEvents[key].existOnceEvents.Add(animEvent);		
                    }
			
		}



		public void onEvent (string key)
		{
				if (existEvents.ContainsKey (key)) {
						if (existEvents [key] != null) {

								// Both lists are copied into arrays first, so a handler can add or
								// remove handlers while running without breaking the enumeration.
								AnimEventHandler[] eventLasting = new AnimEventHandler[existEvents [key].existLastingEvents.Count];
								AnimEventHandler[] eventOnce = new AnimEventHandler[existEvents [key].existOnceEvents.Count];
								
								existEvents[key].existLastingEvents.CopyTo(eventLasting);
					
								existEvents[key].existOnceEvents.CopyTo(eventOnce);
				
								foreach (var animEvent in eventLasting) { 
										animEvent.Invoke ();
								}
					
								foreach (var animEvent in eventOnce) { 
										animEvent.Invoke ();
								}
								
								// Only the once handlers that ran are removed; those added during this
								// dispatch stay for the next trigger.
								foreach (var animEvent in eventOnce) {
										existEvents [key].existOnceEvents.Remove (animEvent);//清空单次播放
								}
						}
				}
		}

		public void Update ()
		{
				
		}

}
