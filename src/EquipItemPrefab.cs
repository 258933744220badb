/*
 * Keeps one pool of pre-built objects for each atlasPrefab entry. Awake creates cacheNum copies of
 * each prefab under a root placed 3000 units up. getCacheObj hands out a pooled child, or a fresh
 * instance when the root is empty, and records it in cacheTable. freeAll puts every recorded
 * object back under its root and empties the records.
 */
using UnityEngine;
using System.Collections.Generic;
using CYMEZO.Game;
using CYMEZO.Utils;

//针对所需要加载的prefab包
public class EquipItemPrefab : UIComponent
{
	/// <summary>
	/// Pools of atlasPrefab, by index: the equipment icon is pool 0.
	/// </summary>
	public enum Idx
	{
		EquipIcon = 0
	}

	/// <summary>
	/// Depths an icon is shown at (setEquipItem); a single icon in a pop-up sits at 10.
	/// </summary>
	public enum MergeType
	{
		Icon = 10
	}

	public GameObject[] atlasPrefab;
    GameObject[] cacheRoot;
     public int cacheNum = 10;
     bool isInit = false;
     void Awake()
     {
         if (!isInit)
         {
             // cacheRoot and cacheTable run parallel to atlasPrefab: index h holds prefab h's
             // parked objects and its handed-out objects.
             cacheRoot = new GameObject[atlasPrefab.Length];
             cacheTable = new List<GameObject>[atlasPrefab.Length];
             for (int h = 0; h < atlasPrefab.Length; h++)
             {
                 cacheTable[h] = new List<GameObject>();
                 cacheRoot[h] = new GameObject();
                 cacheRoot[h].transform.parent = transform;

                 cacheRoot[h].transform.localPosition = new Vector3(0, 3000, 0);
                 cacheRoot[h].transform.localScale = new Vector3(1, 1, 1);

                 for (int i = 0; i < cacheNum; i++)
                 {
                     GameObject itemGo = GameObject.Instantiate(atlasPrefab[h]) as GameObject;
                     itemGo.transform.parent = cacheRoot[h].transform;
                 }
             }
             isInit = true;
         }
     }
     
     
     List<GameObject>[] cacheTable;
     /// <summary>
     /// The returned object has no parent, so the caller must attach it. With cacheNum 10, the
     /// first ten calls for an index drain its root and the eleventh instantiates a new object.
     /// </summary>
     public GameObject getCacheObj(int index)
     {
         GameObject icon = null;
         if (cacheRoot[index].transform.childCount > 0)
         {
              icon = cacheRoot[index].transform.GetChild(0).gameObject;
              icon.SetActive(true);
			  icon.transform.parent = null;
		 }
         else
         {
             icon = GameObject.Instantiate(atlasPrefab[index]) as GameObject;
         }
         cacheTable[index].Add(icon);
         return icon;
     }
     
     
     public void freeAll()
     {
         for (int h = 0; h < atlasPrefab.Length; h++)
         {
             if (cacheTable[h].Count > 0)
             {
                 for (int i = 0; i < cacheTable[h].Count; i++)
                 {
                     freeCacheObj(cacheTable[h][i], h);
                 }
             }
             cacheTable[h].Clear();
         }
     }

        
        /// <summary>
        /// Parks the object at the root's origin without deactivating it, then notifies NGUI
        /// widgets of the new parent. The object stays listed in cacheTable until freeAll.
        /// </summary>
        public void freeCacheObj(GameObject obj, int index)
        {
            obj.transform.parent = cacheRoot[index].transform;
            obj.transform.localPosition = Vector3.zero;
            NGUITools.MarkParentAsChanged(obj);
        }

     
}
