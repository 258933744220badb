/*
 * Object pool for UI prefabs, with one hidden root and one tracking list per prefab. The
 * constructor creates cacheNum instances of each prefab under its root. getCacheObj takes the
 * first child, or instantiates a new one when the root is empty, and records it as in use. freeAll
 * moves every recorded object back under its root and clears the lists. An index passed to these
 * methods must be within the prefab array.
 */
using UnityEngine;
using System.Collections.Generic;
using utils;

public class UIObjCacher
{	
	// 缓存列表
	GameObject[] atlasPrefab;
	GameObject[] cacheRoot;
	List<GameObject>[] cacheTable;
	
	public UIObjCacher(GameObject[] atlasPrefab, int cacheNum,Transform transform)
	{
		this.atlasPrefab = atlasPrefab;
		cacheRoot = new GameObject[atlasPrefab.Length];
		cacheTable=new List<GameObject>[atlasPrefab.Length];
		for (int i = 0; i < atlasPrefab.Length; i++)
		{
			cacheTable[i]=new List<GameObject>();
			cacheRoot[i] = new GameObject( );
			cacheRoot[i].transform.parent = transform;	
			// Each root sits 3000 units above the given parent, holding pooled objects away from
			// the visible layout.
			cacheRoot[i].transform.localPosition = new Vector3(0, 3000, 0);
			cacheRoot[i].transform.localScale=new Vector3(1,1,1);
			for (int j = 0; j < cacheNum; j++)
			{
				GameObject oneatlas = Object.Instantiate(atlasPrefab[i]) as GameObject;
				oneatlas.transform.parent = cacheRoot[i].transform;
			}
		}
	}
	
	public GameObject getCacheObj(int index)
	{
		GameObject go=null;
		if(cacheRoot[index].transform.childCount>0)
		{										
			go=cacheRoot[index].transform.GetChild(0).gameObject;
			// Pooled objects are activated and unparented on checkout; freeCacheObj reparents them
			// without deactivating them.
			go.SetActive(true);	
			go.transform.parent=null;	
		}
		else 
		{
			go=Object.Instantiate(atlasPrefab[index]) as GameObject;
		}
		cacheTable[index].Add(go);
		return go;
	}
	
	public void freeAll()
	{
		for (int i = 0; i < atlasPrefab.Length; i++)
		{					
		 if(cacheTable[i].Count>0)
		 {
			 for (int j = 0; j < cacheTable[i].Count; j++)
			 {
				 freeCacheObj(cacheTable[i][j],i);
			 }
		 }
		 cacheTable[i].Clear();
		}
	}
	
	public void freeCacheObj(GameObject obj,int index)
	{
		obj.transform.parent=cacheRoot[index].transform;
		obj.transform.localPosition=Vector3.zero;
	}
}
