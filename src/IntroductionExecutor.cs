/*
 * Runs queued callbacks from the main loop, one per frame in the order they were added, on a
 * single hidden object that survives scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IntroductionExecutor:MonoBehaviour
{
	private static GameObject _INSTANCE;
	
	private LinkedList<Action> toDoList = new LinkedList<Action>();
	
	private IntroductionExecutor()
	{
		
	}
	
	public static IntroductionExecutor GetInstance()
	{
		// Also true after the object is destroyed, since Unity treats destroyed objects as null,
		// so a new one is made.
		if(_INSTANCE == null){
			_INSTANCE = new GameObject();
			DontDestroyOnLoad(_INSTANCE);
			_INSTANCE.name = "_IntroExecutor";
			_INSTANCE.AddComponent<IntroductionExecutor>();
		}
			
		return _INSTANCE.GetComponent<IntroductionExecutor>();
	}

	public void Update()
	{
		// At most one action runs per frame, so a long queue drains over several frames.
		if( toDoList.Count > 0 )
		{
			Action act = toDoList.First.Value;
			toDoList.RemoveFirst();
			act();
		}
	}
	
	public void AddAction(Action action)
	{
		toDoList.AddLast(action);
	}
}
