/*
 * Pools inactive copies of UI prefabs, keyed by object name plus component type name, under one
 * hidden owner object that survives scene loads. Prepare loads an asset bundle, records the prefab
 * and tops the pool up to twenty copies. Take hands a copy out, reusing an available one or
 * instantiating the recorded prefab, and tracks it as in use; Pool returns one copy and RecycleAll
 * returns every in-use copy, restoring widget depths from a snapshot Prepare took. Take only finds
 * keys Prepare created, so Prepare must finish first. Update repaints reused copies on a later
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OBRONEX.BundleManager;

namespace ui
{
    public class ComponentCache : MonoBehaviour
    {
        private static ComponentCache _INSTANCE;
        /// <summary>
        /// Hidden GameObject that hosts this component and parents every pooled copy; GetInstance
        /// recreates it when it is missing or destroyed.
        /// </summary>
        private static GameObject _cacheOwner;

        /// <summary>
        /// Available, inactive copies per key: Take removes from the front, while Prepare, Pool and
        /// RecycleAll append at the back.
        /// </summary>
        private Dictionary<KeyPair,LinkedList<GameObject>> objCache = new Dictionary<KeyPair,LinkedList<GameObject>>();
        /// <summary>
        /// Copies handed out by Take and not yet returned; GetCacheCount counts them toward the
        /// pool size.
        /// </summary>
        private Dictionary<KeyPair, LinkedList<GameObject>> objToRecycle = new Dictionary<KeyPair, LinkedList<GameObject>>();
        /// <summary>
        /// Prefab loaded for each key; Take instantiates it when the available list is empty, and a
        /// present key makes Prepare call back at once without loading.
        /// </summary>
        private Dictionary<KeyPair, UnityEngine.Object> pathRecorder = new Dictionary<KeyPair, UnityEngine.Object>();
        /// <summary>
        /// Per key, a depth snapshot built from the last copy Prepare created, applied to copies as
        /// Pool or RecycleAll takes them back.
        /// </summary>
        private Dictionary<KeyPair, WidgetDepthRecorder> depthRecorder = new Dictionary<KeyPair, WidgetDepthRecorder>();
        /// <summary>
        /// Copies reused by Take since the last refresh; freshly instantiated copies are not added
        /// here.
        /// </summary>
        private List<GameObject> tempList = new List<GameObject>();
        /// <summary>
        /// Frame of the latest reuse in Take, or -1 when Update has nothing to refresh.
        /// </summary>
        private int frameID = -1;
        /// <summary>
        /// Target per key in Prepare, counting available and in-use copies together.
        /// </summary>
        private readonly int CACHE_COUNT=20;
        
        private ComponentCache() { }


        public static ComponentCache GetInstance()
        {
            // The component is read back with GetComponent rather than a stored field, so a
            // recreated owner yields its own new instance.
            if (_cacheOwner == null)
            {
                _cacheOwner = new GameObject();
                _cacheOwner.name = "_ComponentCacheManager";
                _cacheOwner.AddComponent<ComponentCache>();
                //空缓存节点也需要UIPanel
                _cacheOwner.AddComponent<UIPanel>();
                _cacheOwner.transform.position = new Vector3(999, 999, 999);
                DontDestroyOnLoad(_cacheOwner);
            }
            return _cacheOwner.GetComponent<ComponentCache>();
        }
        private int GetCacheCount(KeyPair keyPair)//已经缓存的数量
        {
            int count =0;
            if (objCache.ContainsKey(keyPair))
            {
                count += objCache[keyPair].Count;
            }
            if (objToRecycle.ContainsKey(keyPair))
            {
                count += objToRecycle[keyPair].Count;
            }
            return count;
        }
        /// <summary>
        /// Destroys every pooled copy in both lists immediately, then empties the maps, so the next
        /// Prepare for any key loads its bundle again; depthRecorder keeps its snapshots until
        /// Prepare replaces them.
        /// </summary>
        public void Clear()
        {
            var v = objCache.Values.GetEnumerator();
            while (v.MoveNext())
            {
                var c = v.Current.GetEnumerator();
                while (c.MoveNext())
                {
                    GameObject.DestroyImmediate(c.Current);
                }
                
            };
            var v_re = objToRecycle.Values.GetEnumerator();
            while (v_re.MoveNext())
            {
                var c_re = v_re.Current.GetEnumerator();
                while (c_re.MoveNext())
                {
                    GameObject.DestroyImmediate(c_re.Current);
                }

            };
            
            pathRecorder.Clear();
            objCache.Clear();
            objToRecycle.Clear();
            tempList.Clear();
        }
        public void Prepare<T>(string assetbundleName, string objName,Action prepareOver) where T:MonoBehaviour
        {
            // The key pairs objName with the short type name, so Prepare, Take and Pool must use
            // the same T for one pool.
            string typeName = typeof(T).Name;
            KeyPair keyPair = new KeyPair(objName, typeName);
            if (pathRecorder.ContainsKey(keyPair))
            {
                if (prepareOver != null)
                {
                    prepareOver();
                }
                return;
            }
            AssetBundleLoader.getInstance().loadAssetBundle(assetbundleName, (AssetBundle bundle) =>
            {
                
                // Counted inside the callback, so copies made by an earlier callback for the same
                // key count: if two Prepare calls were issued before the first load finished, the
                // second callback finds 20 and creates none.
                int count = GetCacheCount(keyPair);
                if (!objCache.ContainsKey(keyPair))
                {
                    objCache.Add(keyPair, new LinkedList<GameObject>());
                }
                if (!pathRecorder.ContainsKey(keyPair))
                {
                    pathRecorder.Add(keyPair, bundle.Load(objName));
                }
                else
                {
                    pathRecorder[keyPair] = bundle.Load(objName);
                }
                GameObject tmpWidget = null;
                for (; count < CACHE_COUNT; count++)
                {
                    GameObject tmpObj = Instantiate(bundle.Load(objName)) as GameObject;
                    tmpWidget = tmpObj;
                    // A prefab that already carries a CacheKeyHolder keeps its own stored key,
                    // which Pool later reads.
                    if (tmpObj.GetComponent<CacheKeyHolder>() == null)
                    {
                        tmpObj.AddComponent<CacheKeyHolder>();
                        tmpObj.GetComponent<CacheKeyHolder>().key = keyPair; 
                    }
                        
                    tmpObj.transform.parent = transform;

                    UIFontLoader loader = tmpObj.GetComponentInChildren<UIFontLoader>();
                    if (loader != null)
                    {
                        loader.init();
                    }
                    // Copies stay inactive until Take; a copy lacking T ends the top-up early and
                    // is not added to objCache.
                    tmpObj.SetActive(false);
                    if (tmpObj.GetComponent<T>() == null)
                    {
                        Debug.LogError(string.Format("{0}-{1} do not have component {2}", assetbundleName, objName, typeof(T).Name));
                        break;
                    }

                    objCache[keyPair].AddLast(tmpObj);


                }
                // tmpWidget is the last copy created; when this callback created none, materials
                // are not released and the earlier depth snapshot stays.
                if (tmpWidget != null)
                {
                    UIManager.getInstance().ReleaseUIMaterials(tmpWidget.transform);
                    //使用当前预处理对象作为depth恢复对象
                    if (depthRecorder.ContainsKey(keyPair))
                    {
                        depthRecorder[keyPair] = WidgetDepthRecorder.CreateDepthRecorderRoot(tmpWidget);
                    }
                    else
                    {
                        depthRecorder.Add(keyPair, WidgetDepthRecorder.CreateDepthRecorderRoot(tmpWidget));
                    }
                }
                
                if (prepareOver != null)
                {
                    prepareOver();
                }
            }); 
        }
        /// <summary>
        /// 回收所有组件
        /// </summary>
        public void RecycleAll()
        {
            // Each in-use copy is deactivated, moved under the owner, its rotation reset and depth
            // restored, then appended to the available list; position and scale are left for Take
            // to reset. objCache holds every key met here, because Take only fills objToRecycle
            // for keys it found there.
            var tKeys = objToRecycle.Keys.GetEnumerator();
            while (tKeys.MoveNext())
            {
                if (objToRecycle[tKeys.Current] != null)
                {
                    // The list is copied and cleared before the loop; only the lists change, never
                    // the dictionary whose keys are being enumerated.
                    GameObject[] array = objToRecycle[tKeys.Current].ToArray();
                    objToRecycle[tKeys.Current].Clear();
                    LinkedList<GameObject> cacheList = objCache[tKeys.Current];
                    foreach (var obj in array)
                    {
                        // Destroyed copies and copies already available are dropped instead of
                        // being added twice.
                        if (!cacheList.Contains(obj) && obj != null)
                        {
                            obj.SetActive(false);
                            obj.transform.parent = transform;
                            obj.transform.localRotation = Quaternion.identity;
                            if (depthRecorder.ContainsKey(tKeys.Current) && depthRecorder[tKeys.Current] != null)
                            {
                                depthRecorder[tKeys.Current].RestoreDepth(obj);
                            }
                            cacheList.AddLast(obj);
                        }
                    }
                }
                  
            }
        }
        /// <summary>
        /// 回收组件，改组件必定含有目标组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        public void Pool<T>(GameObject obj)where T : MonoBehaviour
        {
            // T confirms the object type and CacheKeyHolder supplies the pool key; without both,
            // the object is left untouched apart from the logged error.
            if (obj.GetComponent<T>() != null && obj.GetComponent<CacheKeyHolder>() != null)
            {
                obj.SetActive(false);
                obj.transform.parent = transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                CacheKeyHolder holder = obj.GetComponent<CacheKeyHolder>();
                KeyPair keyPair = holder.key;
                //恢复节点的depth
                if (depthRecorder.ContainsKey(keyPair)&& depthRecorder[keyPair] != null)
                {
                    depthRecorder[keyPair].RestoreDepth(obj);
                }
                //从当前使用缓存列表中删除
                if (objToRecycle[keyPair].Contains(obj))
                {
                    objToRecycle[keyPair].Remove(obj);
                }
                //将其移动到可用缓存列表尾
                if (!objCache[keyPair].Contains(obj))
                {
                    objCache[keyPair].AddLast(obj);
                }
            }
            else
            {
                Debug.LogError("gameObject doesn't has component: " + typeof(T).Name);
            }
            obj = null;
        }
        /// <summary>
        /// 使用缓存组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="objName"></param>
        /// <returns></returns>
        public T Take<T>(GameObject parent,string objName="") where T : MonoBehaviour
        {
            // Matches every available-list key whose type name is T's; an empty objName accepts
            // any object name. Example: with headitem0 and a second prefab both prepared for the
            // same T, Take<T>(p) finds two keys, logs duplicated key and returns null, while
            // Take<T>(p, "headitem0") finds one.
            string typeName = typeof(T).Name;
            int count = 0;
            KeyPair? key = null;
            foreach (var keyPair in objCache.Keys)
            {
                if (keyPair.typeName == typeName)
                {
                    if((!string.IsNullOrEmpty(objName)&&objName==keyPair.objName)||string.IsNullOrEmpty(objName))
                    {
                        key = keyPair;
                        count++;
                    }
                    
                }
            }
            if (count > 1)
            {
                Debug.LogError("duplicated key");
                return null;
            }
            // A null key means no Prepare created a pool for this T and name, so the result is
            // null.
            if (key !=null && objCache.ContainsKey((KeyPair)key))
            {
                LinkedList<GameObject> list = objCache[(KeyPair)key];
                // Unity objects compare equal to null once destroyed, so destroyed copies are
                // discarded here, but only from the front of the list.
                while (list.Count > 0 && list.First.Value == null)//方便在预缓存中直接添加，也可以将try catch 放在逻辑中，视性能而定
                {
                    list.RemoveFirst();
                }
                if (list.Count > 0)//从可用列表中取
                {
                    
                    GameObject re = list.First.Value;
                    list.RemoveFirst();
                    if (parent != null)
                    {
                        re.transform.parent = parent.transform;
                    }
                    re.SetActive(true);
                    re.transform.localPosition = Vector3.zero;
                    re.transform.localScale = Vector3.one;
                    // Queued so Update repaints it on a later frame; frameID records this frame.
                    tempList.Add(re);
                    frameID = Time.frameCount;
                    if (!objToRecycle.ContainsKey(key.Value))
                    {
                        objToRecycle.Add(key.Value, new LinkedList<GameObject>());
                    }
                    if (!objToRecycle[key.Value].Contains(re))
                            objToRecycle[key.Value].AddLast(re);
                    return re.GetComponent<T>();
                }
                else
                {
                    // Empty pool: a new copy is instantiated from the recorded prefab and tracked
                    // as in use, so returning it grows the pool past CACHE_COUNT. It keeps the
                    // prefab's active state and is not queued for Update; its parent is marked
                    // changed at once instead.
                    UnityEngine.Object path = pathRecorder[key.Value];
                    GameObject newobj = Instantiate(path) as GameObject;
                    KeyPair newKey = (KeyPair)key;
                    if(newobj.GetComponent<CacheKeyHolder>()==null)
                    {
                        newobj.AddComponent<CacheKeyHolder>();
                        newobj.GetComponent<CacheKeyHolder>().key=newKey;
                    }
                    if (!objToRecycle.ContainsKey(key.Value))
                    {
                        objToRecycle.Add(key.Value, new LinkedList<GameObject>());
                    }
                    if (!objToRecycle[key.Value].Contains(newobj))
                        objToRecycle[key.Value].AddLast(newobj);
                    if (parent != null)
                    {
                        newobj.transform.parent = parent.transform;
                    }
                    newobj.transform.localPosition = Vector3.zero;
                    newobj.transform.localScale = Vector3.one;
                    UIFontLoader loader = newobj.GetComponentInChildren<UIFontLoader>();
                    if (loader != null)
                    {
                        loader.init();
                    }
                    NGUITools.MarkParentAsChanged(newobj);
                    
                    return newobj.GetComponent<T>();

                }
            }
            return null;
        }
        /// <summary>
        /// Refreshes only in a frame later than the latest reuse: a Take in frame 100 sets frameID
        /// to 100, so Update skips frame 100 and repaints in frame 101. Each queued copy gets its
        /// parent marked changed, every UIRect below invalidated, and is toggled off and on.
        /// </summary>
        public void Update()
        {
            //需要在新建组件后统一调用父组件，如两帧内组件不需要再更新，则跳过
            if (frameID != -1 && Time.frameCount > frameID)
            {
                foreach (var tmp in tempList)
                {
                    if (tmp != null)
                    {
                        NGUITools.MarkParentAsChanged(tmp);
                        //重新渲染，避免第一帧出现空的情况
                        UIRect[] rects = tmp.GetComponentsInChildren<UIRect>();
                        foreach (UIRect rect in rects)
                        {
                            rect.Invalidate(true);
                        }
                        tmp.SetActive(false);
                        tmp.SetActive(true);
                    }
                }
                tempList.Clear();
                frameID = -1;
            }
        }
    }

}
