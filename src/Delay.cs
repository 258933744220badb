/*
 * Hides its GameObject as soon as Start runs, then after delayTime seconds activates it again and
 * runs the callback set through SetOnStart, if one was set.
 */
using System;
using UnityEngine;
using DrasaNia.Framework;

public class Delay : MonoBehaviour
{
	public float delayTime = 1f;

	private Action startCallback;
	
	void Start()
	{
		gameObject.SetActive(false);
		Invoke("DelayFunc", delayTime);
	}

	public void SetOnStart(Action act)
	{
		startCallback = act;
	}

	private void DelayFunc()
	{
		gameObject.SetActive(true);
		if (startCallback != null)
		{
			startCallback.Invoke();
		}
	}
}
