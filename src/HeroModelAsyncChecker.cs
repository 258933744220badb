/*
 * Repeatedly creates and destroys hero models at random to exercise asynchronous model loading.
 * Once config and sources are ready, it collects hero IDs from 1 to 300. Every 0 to 0.5 seconds it
 * creates a model in one random slot and destroys the displayed object in another. The creation
 * callback fills displayCache, which is what the destroy step reads. The scrollbar slides the root
 * as in the other checkers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using utils;
using modelFactory;
using model;
using model.hero;

public class HeroModelAsyncChecker :MonoBehaviour
{
	private GameObject root;
	private float hSliderValue;
	private float max_hSliderValue;
	
	private bool inited;
	
	private static System.Predicate<HeroSource> bdd;
	
	// Use this for initialization
	void Start ()
	{
		if (GameManager.getInstance ().getConfig () == null) {
			GameManager.getInstance ().initConfiguration (false);
			ClientHelper.ReloadSource (ReloadOver);
		}
	}
	
	void ReloadOver ()
	{
		sourceLoaded = true;
	}
	
	bool sourceLoaded=false;
	/// <summary>
	/// These three arrays run in parallel, indexed by slot in availableHeroIDs order.
	/// </summary>
	bool[] occupied;
	GameObject[] displayCache;
	int[] availableHeroIDs;
	
	
	private void InitAvailableHeroes ()
	{
		// Keeps sources whose HeroID lies from 1 to 300 inclusive.
		System.Collections.Generic.List<HeroSource> heroSrcList = new System.Collections.Generic.List<HeroSource> (DrasaNia.Framework.SourceCache<HeroSource>.GetSourceList ()).FindAll ((s) => {
			return s.HeroID >= 1 && s.HeroID <= 300;
			}
		);
		int idx = 0;
		availableHeroIDs = new int[heroSrcList.Count];
		displayCache = new GameObject[availableHeroIDs.Length];
		occupied = new bool[availableHeroIDs.Length];
		for (int i = 0 ; i < heroSrcList.Count ; i ++) {
			availableHeroIDs[i] = heroSrcList[i].HeroID;
		}
		
		// The slider maximum is 0.5 times (slot count + 1), so 40 heroes give 20.5.
		max_hSliderValue = (float)0.5 * (displayCache.Length + 1);		
		hSliderValue = max_hSliderValue;
		
	}
	
	private void InitializeRoot ()
	{
		GameManager.getInstance ().getConfig ();
		inited = true;
		root = new GameObject ();
		root.transform.position = Vector3.zero;
		root.transform.parent = Camera.main.transform;
	}
	
	private void CreateRandomModel ()
	{
		// Integer Random.Range excludes its maximum, so slots run from 0 to Length-2. With 5
		// heroes that is 0 to 3.
		int randIdx = UnityEngine.Random.Range(0,availableHeroIDs.Length - 1);
		if (!occupied[randIdx]) {
			// The slot is marked before asynchronous creation starts. Nothing here clears it, so
			// each hero is created at most once.
			occupied[randIdx] = true;
			NMainUnitFactory f = new NMainUnitFactory ();
			HeroContainer hc = HeroUtils.convertToHeroContainer (availableHeroIDs[randIdx],0,0,null,0);
			
			Transform t = f.createHero (hc, root.transform, 0, 1, true, 0, false, new HeroModelCreateDone((GameObject obj)=>
				{
					// The lambda captures this call's randIdx and records the created object's
					// parent as the slot's display object.
					displayCache[randIdx] = obj.transform.parent.gameObject;
						return;
				}), 
			    model.BattleUnitState.IDLE, false, 5,10f, false, false,3000);
			
			t.localPosition = new Vector3 (1f * randIdx * .5f, 0, 0);
		}
	}
	
	private void AssignNextCreateTime()
	{
		// The next creation is due 0 to 0.5 seconds from now.
		nextCreateTime = Time.time + UnityEngine.Random.Range (0f, 0.5f);
	}
	
	
	private void DestroyRandomModel ()
	{
		int randIdx = UnityEngine.Random.Range(0,availableHeroIDs.Length - 1);
		// Only slots whose creation callback has run are destroyed. A destroyed Unity object
		// compares equal to null, so a later pick of the same slot skips it.
		if (occupied[randIdx] && displayCache[randIdx] != null) {
			UnityEngine.GameObject.Destroy(displayCache[randIdx]);
		}
	}
	
	private void AssignNextDestroyTime ()
	{
		nextDestoryTime = Time.time + UnityEngine.Random.Range (0f, 0.5f);
	}
	
	private float nextCreateTime = 0;
	private float nextDestoryTime = 0;

	// Update is called once per frame
	void Update ()
	{

		if (!inited) {
			inited = true;
			// The root exists from the first frame, before config and sources are ready.
			InitializeRoot ();
			
		}
		if (GameManager.getInstance ().getConfig ().isReady && sourceLoaded) {
			if (displayCache == null || availableHeroIDs == null) {
				InitAvailableHeroes();
			}
			
			if (Time.time > nextCreateTime) {
				CreateRandomModel ();
				AssignNextCreateTime();
			}
			if (Time.time > nextDestoryTime) {
				DestroyRandomModel ();
				AssignNextDestroyTime();
			}
		}
		if (root != null) {
			root.transform.position = new Vector3 (hSliderValue - max_hSliderValue, 0, 0);
		}
	}
	void OnGUI ()
	{
		if (inited) {
			hSliderValue = GUI.HorizontalScrollbar (new Rect(20,Screen.height-20,Screen.width-40,40), hSliderValue, .25f, 0.0f, max_hSliderValue);
		}
	}
}
