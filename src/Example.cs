/*
 * On start, sets up the analytics SDK with a key and channel, turns on its logging, and opens a
 * level.
 */
using UnityEngine;
using Umeng;

public class Example : MonoBehaviour {

    
    // Use this for initialization
    void Start () {

        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true);
        Umeng.GA.StartLevel("your level name");
	}
}
