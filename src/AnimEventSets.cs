/*
 * Groups the handlers registered under one animation event key into a list kept across firings and
 * a list emptied after each firing.
 */
using UnityEngine;
using System.Collections.Generic;
using animation.anims;

	public class AnimEventSets
	{
			//一直存在的动画关键帧 
			public List<AnimEventHandler> existLastingEvents;
			//只执行一次的动画关键帧
			public List<AnimEventHandler> existOnceEvents;
	
	public AnimEventSets ()
	{
				existLastingEvents = new List<AnimEventHandler> ();
				existOnceEvents = new List<AnimEventHandler> ();
	}


}
