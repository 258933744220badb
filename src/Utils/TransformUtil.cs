/*
 * Pools prefab instances by resource path through one shared, lazily created object. Loaded prefab
 * assets sit in one dictionary and inactive spare instances in per-path lists: createCache adds a
 * spare, loadTransform reuses a parked spare or instantiates a new one at (-999, 999, -999), and
 * poolGameObject deactivates an instance and parks it again. Requests for a path not yet cached
 * load and instantiate without looking at the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace utils
{
    public class TransformUtil
    {
        //Dictionary for caching transform object.
        private Dictionary<string, UnityEngine.Object> cache;
        //Dictionary for caching game object.
        private Dictionary<string, LinkedList<GameObject>> pool;

        private static TransformUtil INSTANCE;

        private TransformUtil()
        {

            cache = new Dictionary<string, UnityEngine.Object>();
            pool = new Dictionary<string, LinkedList<UnityEngine.GameObject>>();

        }

        /// <summary>
        /// The instance is created on the first call and shared afterwards, so every caller sees
        /// the same cache and pool.
        /// </summary>
        public static TransformUtil getInstance()
        {
            if (INSTANCE == null)
            {
                INSTANCE = new TransformUtil();
            }
            return INSTANCE;
        }
        /// <summary>
        /// Only the dictionaries are emptied; pooled instances stay in the scene, inactive, and are
        /// no longer tracked.
        /// </summary>
        public void clearCache()
        {
            cache.Clear();
            pool.Clear();
        }

        public void createCache(string prefabName)
        {
            Transform tran = null;
            if (cache.ContainsKey(prefabName))
            {
                tran = (UnityEngine.Object.Instantiate(cache[prefabName], new Vector3(-999, 999, -999), Quaternion.identity)
                          as GameObject).transform;
            }
            else
            {
                // The loaded asset is cached even when Resources.Load finds nothing at that path.
                UnityEngine.Object obj = Resources.Load(prefabName);
                cache.Add(prefabName, obj);
                tran = (UnityEngine.Object.Instantiate(obj, new Vector3(-999, 999, -999), Quaternion.identity)
                          as GameObject).transform;
            }
            // The new instance is parked inactive, so a later loadTransform can hand it out
            // without instantiating.
            poolGameObject(tran, prefabName);
        }

		/// <summary>
		/// 清空有关某个预制的对象缓存
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		public void clearCache(string prefabName){
			if(pool.ContainsKey(prefabName)){

				foreach (GameObject go in pool[prefabName]) {
					if(go!=null){
						UnityEngine.Object.Destroy(go);
					}
				}
				pool[prefabName].Clear();
				
				// The cached prefab asset stays, so later requests for this path skip
				// Resources.Load.
				pool.Remove(prefabName);

			}
			
		}

        public void poolGameObject(Transform trans, string prefabName)
        {
            if (!pool.ContainsKey(prefabName))
            {
                LinkedList<UnityEngine.GameObject> list = new LinkedList<GameObject>();
                list.AddLast(trans.gameObject);
                trans.gameObject.SetActive(false);
                pool.Add(prefabName, list);
            }
            else
            {
                trans.gameObject.SetActive(false);
                // Contains scans the list; it keeps one instance from being parked twice and then
                // handed to two callers.
                if (!pool[prefabName].Contains(trans.gameObject))
                {
                    pool[prefabName].AddLast(trans.gameObject);
                }
            }
        }

        public Transform loadTransform(string prefabName)
        {
            if (cache.ContainsKey(prefabName))
            {
                if(cache[prefabName] == null)
                {
                    Debug.Log(prefabName);
                }
                if (pool.ContainsKey(prefabName))
                {
                    if(pool[prefabName].Count > 0)
                    {
                        // Instances leave in the order they were parked; if the first one was
                        // destroyed it is dropped and a new instance is made rather than trying
                        // the next.
                        GameObject ret = pool[prefabName].First.Value;
                        pool[prefabName].RemoveFirst();
                        if (ret != null)
                        {
                            ret.SetActive(true);
                            return ret.transform;
                        }
                    }
                }
                Transform gameObject1 = (UnityEngine.Object.Instantiate(cache[prefabName], new Vector3(-999, 999, -999), Quaternion.identity)
                  as GameObject).transform;
                return gameObject1;
            }
            else
            {
                UnityEngine.Object obj = (UnityEngine.Object)Resources.Load(prefabName);
                if (obj == null)
                {
                    Debug.LogError(prefabName + " is null");
                }
                // A missing resource is logged and null is returned without caching, so the next
                // call tries Resources.Load again.
                if (obj != null)
                {

                    cache.Add(prefabName, obj);
                    Transform gameObject1 = (UnityEngine.Object.Instantiate(obj, new Vector3(-999, 999, -999), Quaternion.identity)
                      as GameObject).transform;
                    return gameObject1;
                }
            }
            return null;
        }
    }

}
