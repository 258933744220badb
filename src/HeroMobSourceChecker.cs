/*
 * Shows hero models for a range of IDs side by side so they can be inspected. Start requests
 * configuration and a source reload only when no config exists yet. Update waits for the config to
 * be ready and for the reload callback, then builds the row once. OnGUI's scrollbar slides the row
 * horizontally.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;
using model;
using model.hero;
using utils;

public class HeroMobSourceChecker :MonoBehaviour
{
	public int froomID;
	public int toID;
	
	GameObject root;
	float hSliderValue;
	float max_hSliderValue;
	
	bool inited;
	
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
		// sourceLoaded is set only by this callback, which Start requests.
		sourceLoaded = true;
	}
	
	bool sourceLoaded=false;

	// Update is called once per frame
	void Update ()
	{
		if(!inited&&GameManager.getInstance().getConfig().isReady&&sourceLoaded)
		{
			inited = true;
			root = new GameObject();
			root.transform.position = Vector3.zero;
			// Parenting the root to the main camera keeps the row placed relative to the view.
			root.transform.parent = Camera.main.transform;
			Dictionary<int,int> times = new Dictionary<int, int> ();
			
			for(int i=froomID;i <=toID;i++)
			{
				HeroSource hs = SourceCache<HeroSource>.GetSource(i);
				if(hs!=null)
				{
					NMainUnitFactory f = new NMainUnitFactory ();
					HeroContainer hc = HeroUtils.convertToHeroContainer (i,0,0,null,0);
					Transform t = f.createHero (hc, root.transform, 0, 1, true, 0, false, null, model.BattleUnitState.IDLE, false, 5,10f, false, false,3000);
					
					// Models sit 0.5 apart by ID offset. With froomID 10, hero 14 sits at x 2.0,
					// and IDs with no HeroSource leave gaps.
					t.localPosition = new Vector3(1f*(i-froomID)*.5f,0,0);
				}
			}
			// The slider maximum is half the ID count, so IDs 10 to 19 give 5. Starting at the
			// maximum puts the root at x 0.
			max_hSliderValue = (float)0.5 *  (toID-froomID+1);		
			hSliderValue = max_hSliderValue;
		}
		if (root != null) {
			// The root's x is slider minus maximum, so dragging the slider to 0 shifts the whole
			// row left by the maximum.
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
