using UnityEngine;

using utils;


/// <summary>
/// Looks up the loading indicator and resets progress on start; the percent and timer are not
/// updated per frame here.
/// </summary>
public class Loader : MonoBehaviour
{
		AsyncOperation loading;
		GameObject loadingInd;
		float percent;

		float lastTime;
		string tip;
		readonly float TURNTIME = .05f;

		// Use this for initialization
		void Start ()
		{
				loading = null;
				loadingInd = GameObject.Find ("UILoadingPos");
			
				percent = 0;
				lastTime = Time.time;
		}
		// Update is called once per frame
		void Update ()
		{
		}
}
