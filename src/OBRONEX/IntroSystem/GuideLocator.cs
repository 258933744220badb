/*
 * Finds the UI object to guide to from a name path. GuideLocator components carry the tag names
 * they answer to. GuideTransformLocator walks the path down to a parent, then searches that
 * parent's children for a GuideLocator that lists the last name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace OBRONEX.IntroSystem
{
	public class GuideLocator : MonoBehaviour
	{
		public List<string> guideLocations = new List<string>();
		
		public 	void OnDisable()
		{
			// Tags are dropped whenever the object is disabled.
			guideLocations.Clear();
		}
	}
	
	public class GuideTransformLocator
	{
		private List<string> 	nodeLocator = new List<string>();
		
		public GuideTransformLocator(string[] path){
			foreach(string node in path)
			{
				nodeLocator.Add(node);
			}
		}
		
		public Transform LocateTarget()
		{
			var total = nodeLocator.Count;
			var beforeLast = total - 1;
			Transform found = null;
			// Every entry except the last walks down the hierarchy; a path with one entry leaves
			// found null and ends in the error log.
			for (int i = 0; i < beforeLast; i++) {
				if(found != null)
				{
					found = found.FindChild(nodeLocator[i]);
				}else
				{
					var rootGo = GameObject.Find(nodeLocator[i]);
					if(rootGo != null) found = rootGo.transform;
				}
			}
			
			if(found != null)
			{
				// The last entry may list alternatives separated by '|', tried in order. For
				// example, "btnA|btnB" returns the first locator tagged btnA, otherwise the first
				// tagged btnB.
				var potentialKeySet = nodeLocator[beforeLast].Split ('|');
				
				foreach(var nodeName in potentialKeySet)
				{
					var guideLocators = found.GetComponentsInChildren<GuideLocator> ();
					GuideLocator targetLocator = null;
					if(guideLocators != null)
					{
						for(int i = 0; i < guideLocators.Length;++i)
						{
							var matchCount = guideLocators[i].guideLocations.FindAll(u=>{return u == nodeName;}).Count;
							if (matchCount > 0) 
							{
								targetLocator = guideLocators[i];
								break;
							}
						}
					}
					
					if (targetLocator != null) 
					{
						return targetLocator.transform;
					} 
				}
			}else
			{
				string appendResult = string.Empty;
				nodeLocator.ForEach(u=>{appendResult += u;});
				Debug.LogError("can not locate path: " + appendResult);
			}
			
			return null;
		}
	}
}
