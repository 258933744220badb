/*
 * Timing experiments measured in ticks of 100 nanoseconds. On the first Update it logs the
 * difference between two back-to-back clock readings. Two coroutines log the elapsed time around a
 * yield of a plain value and around a WaitForSeconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class TestTime : MonoBehaviour {

    private UnityEngine.Object prefab;

    private long startTick = 0;

    bool inited = false;

	// Use this for initialization
	void Start () {
        
		
	}

    void onMappingOver(AssetBundle loadedBundle)
    {
        
    }
	
	// Update is called once per frame
	void Update () {

        if (!inited)
        {
            inited = true;

            startTick = DateTime.Now.Ticks;
            Debug.Log(DateTime.Now.Ticks - startTick);
        }
        
	}
    

    IEnumerator justReturn(float t)
    {
        int count = 20;

        while(count-- > 0)
        {

            DateTime dt = DateTime.Now;
            long startTime = dt.Ticks;

            // Yielding a plain value such as 50 waits one frame in Unity, so each of the 20 passes
            // logs about one frame's length.
            yield return 50;

            DateTime dt1 = DateTime.Now;

            Debug.Log(dt1.Ticks - startTime);
        }
    }

    IEnumerator waitForSeconds(float t)
    {
        while (true)
        {
            long startTime = DateTime.Now.Ticks;

            // Loops forever, logging how long each wait actually took.
            yield return new WaitForSeconds(t);

            Debug.Log(DateTime.Now.Ticks - startTime);
        }
    }
}
