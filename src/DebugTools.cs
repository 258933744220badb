/*
 * Holding D, or touching with exactly five fingers, for at least five seconds while a gamer is
 * loaded commits the FINISH introduction step and sets it as the main step. OnGUI tracks the hold
 * in startTiming and startTime. It resets both when the condition ends or when the action fires.
 */
using UnityEngine;
using model;
using CYMEZO.Game;

public class DebugTools : MonoBehaviour
{
	bool startTiming = false;
	
	float startTime = float.MaxValue;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	
	bool DebugConditionMatched()
	{
		return Input.GetKey(KeyCode.D) || Input.touches.Length == 5;
	}

	void OnGUI()
	{
		if(DebugConditionMatched() && !startTiming)
		{
			
			startTiming = true;
			startTime = Time.time;
		}
		if(DebugConditionMatched() && startTiming)
		{
			Debug.Log("delta time: " + (Time.time - startTime));

			if(Time.time - startTime >= 5 && LocalCache.Gamer != null)
			{
				GameManager.getInstance().introductionManager.CommitCurrentStep(IntroductionStep.FINISH);
				GameManager.getInstance().introductionManager.mainStep = IntroductionStep.FINISH;
				
				startTiming    = false;
				startTime = float.MaxValue;
			}
		}
		
		
		if(startTiming && !DebugConditionMatched())
		{
			startTiming = false;
			startTime = float.MaxValue;
		}
	}
	
	
	
}
