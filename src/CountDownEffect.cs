/*
 * Runs a countdown per frame: from the first Update it reports whole seconds left through
 * countDown about once a second, and calls countOver on every later frame once totalTime has
 * elapsed. setTotalTime must run before timing starts, or totalTime stays zero.
 */
using UnityEngine;
using System;

public class CountDownEffect : MonoBehaviour
{
		private float lastUpdateTime;
		private float startTime;
	
		private float totalTime ;

		public Action<int> countDown;
		public Action countOver;

		public CountDownEffect ()
		{
		}
		// Use this for initialization
		public  void Start ()
		{
	
		}
	
		// Update is called once per frame
		public  void Update ()
		{
				if (this.startTime == 0) {
						this.startTime = Time.time;
				}
		
				if (Time.time - this.lastUpdateTime > 1) {
						this.lastUpdateTime = Time.time;
						if (countDown != null) {
							// Elapsed seconds are truncated first: totalTime 10 after 3.7 s
							// reports 10 - 3 = 7.
							countDown((int)(totalTime - (int)(Time.time-this.startTime)));
						}
				}
		
				if (Time.time - this.startTime > totalTime) {						
                        if(countOver!=null) {
							countOver ();
						}
				}
		}

		public  void setTotalTime (int totalTime)
		{
				this.totalTime =  totalTime;
		}
}
