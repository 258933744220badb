/*
 * Declares the CacheSelector delegate, which maps an object and an array of GameObject queues to a
 * GameObject and reports a cache index through an out parameter. TestRecycleList is a
 * MonoBehaviour whose Start initializes the GameManager configuration and requests the "heroList"
 * asset bundle.
 */
using COTK.Utils;
using model;
using model.hero;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using utils;

using DrasaNia.Framework;
using CYMEZO.Game;

using HeroHelper = CYMEZO.Game.HeroHelper;
using UnityEngine.SocialPlatforms;
using OBRONEX.BundleManager;
using ui;

public delegate UnityEngine.GameObject CacheSelector(object obj, Queue<GameObject>[] caches, out int cacheIdx);
public class TestRecycleList : MonoBehaviour
{

    bool inited = false;

    public TestRecycleList()
    {

    }
       

    /// <summary>
    /// Sets cacheIdx to 0 and returns null for any input.
    /// </summary>
    public GameObject CacheSelector(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;

        return null;
    }


	// Use this for initialization
	void Start () {
        GameManager.getInstance().initConfiguration(true);
        // onLoaded is the completion callback; it only logs, and the loaded bundle is not stored.
        AssetBundleLoader.getInstance().loadAssetBundle("heroList", onLoaded);
	}


    void onLoaded(UnityEngine.AssetBundle asset)
    {
        Debug.Log("init over");
    }

	// Update is called once per frame
	void Update () {

        if (!inited)
        {
            
        }
        
	}

    
}
