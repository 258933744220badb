/*
 * Each time the object is enabled, waits destroyDelay seconds and then runs the callback set
 * through SetOnDestory; without a callback it destroys the object, or, when SetNeedDestroy(false)
 * was called, detaches and deactivates it instead.
 */
using System;
using UnityEngine;
using System.Collections;
using DrasaNia.Framework;

public class DelayedDestroyController : MonoBehaviour
{
	public float destroyDelay = 2.5f;
	private Action timeUpCallback;
	private bool needDestory = true;
	
	public void SetNeedDestroy(bool needDestroy)
	{
		needDestory = needDestroy;
	}

	void Start()
	{

	}

	void OnEnable()
	{
		StartCoroutine(DelayedDestroy());
	}

	void OnDisable()
	{

	}

	void OnDestroy()
	{
	}

	protected IEnumerator DelayedDestroy()
	{
		yield return new WaitForSeconds(destroyDelay);

		// A set callback replaces both default actions, so the callback has to dispose of the
		// object itself if that is needed.
		if(timeUpCallback == null)
		{
			if (needDestory)
			{
				Destroy(gameObject);
			}
			else
			{
				gameObject.transform.parent = null;
				gameObject.SetActive(false);
			}
		}
		else
		{
			timeUpCallback.Invoke();
		}

	}

	public void SetOnDestory(Action onDestory)
	{
		timeUpCallback = onDestory;
	}
}
