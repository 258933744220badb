/*
 * Pools UI objects loaded from asset bundles. Init loads bundle i and instantiates
 * correspondingCount[i] copies of correspondingGameObject[i] into cache[i]. PopComponent moves the
 * first cached object to usedObjects and activates it. CacheComponent moves a used object back,
 * reparents it to this transform and deactivates it. The three public arrays are indexed in
 * parallel by bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using OBRONEX.BundleManager;

namespace ui
{
	public class UIWithDynamicComponent : UIComponent
	{
		public string[] bundleNames;
		public string[] correspondingGameObject;
		public int[] correspondingCount;
		
		protected bool inited;
		
		protected LinkedList<GameObject>[]	cache;
		protected LinkedList<GameObject>[]  usedObjects;
		
		protected void CacheComponent(GameObject component, int cacheIndex)
		{
			if(cacheIndex >= 0 && cacheIndex < cache.Length)
			{
				// Objects that PopComponent didn't hand out, or that are already cached, are
				// ignored.
				if (usedObjects[cacheIndex].Contains(component))
				{
					if (!cache[cacheIndex].Contains(component))
					{
						usedObjects[cacheIndex].Remove(component);
						
						cache[cacheIndex].AddLast(component);
						
						component.transform.parent = transform;
						
						component.SetActive(false);
					}
				}
			}
		}
		
		protected GameObject PopComponent(int cacheIndex)
		{
			if(cacheIndex >= 0 && cacheIndex < cache.Length)
			{
				if (cache[cacheIndex] != null && cache[cacheIndex].Count > 0)
				{
					GameObject component = cache[cacheIndex].First.Value;
					
					cache[cacheIndex].RemoveFirst();
					
					usedObjects[cacheIndex].AddLast(component);
					
					component.SetActive(true);
				
					return component;
				}
			}
			
			return null;
		}
		
		public override void Init()
		{
			// The per-index lists are created in the load callback, so PopComponent returns null
			// until that bundle has produced an instance.
			if (cache==null)
			{
				cache = new LinkedList<GameObject>[bundleNames.Length];
			}
			
			if (usedObjects == null)
			{
				usedObjects = new LinkedList<GameObject>[bundleNames.Length];
			}

			for(int i = 0; i < bundleNames.Length; i++)
			{
				// Copies i so each callback uses its own index rather than the shared loop
				// variable.
				var j = i;
				
				AssetBundleLoader.getInstance().loadAssetBundle(bundleNames[i], (AssetBundle bundle)=>
				{
					var count = correspondingCount[j];
					
					while (count > 0)
					{
						count--;
						
						var component = Instantiate(bundle.Load(correspondingGameObject[j])) as GameObject;
						
						if (component != null)
						{
							if (cache[j] == null)
							{
								cache[j] = new LinkedList<GameObject>();
							}
							
							if (usedObjects[j] == null)
							{
								usedObjects[j] = new LinkedList<GameObject>();
							}
							
							cache[j].AddLast(component);
							
							component.transform.parent = transform;
							
							component.transform.localScale = Vector3.one;
							
							component.transform.localPosition = Vector3.zero;
						}
					}
				}, false);
			}
		}
	}
}
