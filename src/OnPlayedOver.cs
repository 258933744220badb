/*
 * Relays an animation end to a stored callback: OnAnimOver, which the gacha show's clip event
 * calls by name, invokes whatever SetOnAnimOver registered, if anything.
 */
using UnityEngine;
using utils;
using model;
using DrasaNia.Framework;
using COTK;

public class OnPlayedOver : MonoBehaviour {
    private System.Action onPlayedOver;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void SetOnAnimOver(System.Action action)
    {
        onPlayedOver = action;
    }

    public void OnAnimOver()
    {
		Debug.Log("on anim over");
        if (onPlayedOver != null)
        {
            onPlayedOver();
        }
    }
}
