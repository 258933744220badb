/*
 * Keeps one reusable pool of instances for each entry of atlasPrefab. Awake creates a holder
 * object per prefab and pre-fills it with cacheNum copies. getCacheObj hands out a holder child,
 * or a fresh instance when the holder is empty, and records it. freeAll moves every recorded
 * object back under its holder.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroHeadPrefab : UIComponent {
	
	/// <summary>
	/// Pools of atlasPrefab, by index: the hero portrait is pool 0.
	/// </summary>
	public enum Idx
	{
		Icon = 0
	}
	
	public GameObject[] atlasPrefab;
	
	private GameObject[] cacheRoot;

	public int cacheNum = 10;

	private bool isInit;

	private List<GameObject>[] cacheTable;

	
	 
	private void Awake() {
		if(!isInit){
			cacheRoot = new GameObject[atlasPrefab.Length];
			cacheTable = new List<GameObject>[atlasPrefab.Length];
			for(int i = 0; i < atlasPrefab.Length; i++){
				cacheTable[i] = new List<GameObject>();
				cacheRoot[i] = new GameObject();
				cacheRoot[i].transform.parent = this.transform;
				// Local y 3000 parks the pooled copies far from the parent's origin.
				cacheRoot[i].transform.localPosition = new Vector3(0, 3000, 0);
				cacheRoot[i].transform.localScale = new Vector3(1, 1, 1);
				for(int j = 0; j < cacheNum; j++){
					GameObject headObj = Instantiate(atlasPrefab[i]) as GameObject;
					headObj.transform.parent = cacheRoot[i].transform;
				}
			}
			isInit = true;
		}
	}
	
	public GameObject getCacheObj(int index){
		GameObject result = null;
		if(cacheRoot[index].transform.childCount > 0)
		{
			result = cacheRoot[index].transform.GetChild(0).gameObject;
			result.SetActive(true);
			result.transform.parent = null;
		}else
			result = Instantiate(atlasPrefab[index]) as GameObject;
		// Pooled and fresh objects alike are recorded, so freeAll returns both kinds.
		cacheTable[index].Add(result);
		return result;
	}
	
	public void freeAll(){
		for(int i = 0; i < atlasPrefab.Length; i++){
			if(cacheTable[i].Count > 0)
			{
				for(int j = 0; j < cacheTable[i].Count; j ++)
				{
					freeCacheObj(cacheTable[i][j], i);
				}
			}
			cacheTable[i].Clear();
		}
	}
	
	public void freeCacheObj(GameObject obj, int index){
		// cacheTable is left unchanged here; freeAll clears it after returning everything.
		obj.transform.parent = cacheRoot[index].transform;
		obj.transform.localPosition = Vector3.zero;
		NGUITools.MarkParentAsChanged(obj);
	}
}
