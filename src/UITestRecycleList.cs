using COTK.TableData;
using COTK.Utils;
using model;
using model.fairarena;
using model.hero;
using UnityEngine;
using System.Collections;
using model.item;
using model.message;
using System.Collections.Generic;
using model.hero.data;

using utils;
using utils.net;

using DrasaNia.Framework;
using CYMEZO.Game;
using CYMEZO.Server.Protocol;

using HeroHelper = CYMEZO.Game.HeroHelper;
using PersonalHelper = CYMEZO.Game.PersonalHelper;
using FairArenaHelper = CYMEZO.Game.FairArenaHelper;
using UnityEngine.SocialPlatforms;
using COTK.Mail;
using AssetBundleManager;
using OBRONEX.BundleManager;
using utils.log;
using OBRONEX.Console;
using ui;

/// <summary>
/// Chooses a cached object for obj from one of the queues and reports which queue through cacheIdx.
/// </summary>
public delegate UnityEngine.GameObject CacheSelector(object obj, Queue<GameObject>[] caches, out int cacheIdx);
/// <summary>
/// Test script that loads the "heroList" bundle once the configuration is set up.
/// </summary>
public class TestRecycleList : MonoBehaviour
{

    bool inited = false;

    public TestRecycleList()
    {

    }
       

    /// <summary>
    /// Placeholder selector: always returns null with queue index 0.
    /// </summary>
    public GameObject CacheSelector(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;

        return null;
    }


	// Use this for initialization
	void Start () {
        GameManager.getInstance().initConfiguration(true);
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
