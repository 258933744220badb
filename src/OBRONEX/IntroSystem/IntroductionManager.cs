/*
 * Runs the intro as a list of Stepflow objects. Main flows are taken in mainStepID order against
 * the mainStep counter; side flows run once their preStepID is reached, unless the saved record
 * says they were passed. UpdateIntro either feeds a UI id to the active flow or searches for a
 * flow that matches. When an action finishes, OnActionFinished blocks touch and queues a
 * continuation on IntroductionExecutor that restores touch, runs the next action and polls again.
 * Flows report back through AddMainStep, which advances mainStep or records passed side flows.
 */
using System.Collections.Generic;
using System;
using OBRONEX.Framework.IntroSystem;
using UnityEngine;

namespace OBRONEX.IntroSystem
{
	public class IntroductionManager
	{
		public int mainStep;

		private OBRONEX.Framework.IntroSystem.Stepflow currentStep;
		
		private List<OBRONEX.Framework.IntroSystem.Stepflow> steps = new List<OBRONEX.Framework.IntroSystem.Stepflow>();

		public const string TRIGGER_NEXT = "autoNext";
		
		public Action onCurrentStepOver;
		
		public Action<int> commitStep;
		
		public bool IsEnable = false;
		
		private IntroAssistant introRecord;
		
		public Action<IntroAssistant> introSaver;
		
		public void SetTouchController(DisableTouch disableFunc, EnableTouch enableFunc)
		{
			_disableFunc = disableFunc;
			_enableFunc = enableFunc;
		}
		
		public void CancelCurrentStep()
		{
			currentStep = null;
		}
		
		/// <summary>
		/// Nexts the available step index.
		/// 获取下一个可用的 mainStep 步骤的 index
		/// </summary>
		/// <returns>The available step.</returns>
		private int NextAvailableStep()
		{
			// Smallest mainStepID at or above mainStep among main flows; for example, mainStep 3
			// with ids 1, 4 and 7 returns 4. If there is none, mainStep is returned unchanged.
			var step = int.MaxValue;
			foreach(var s in steps)
			{
				if(s.IsMainStep)
				{
					var val = s.mainStepID - mainStep;
					if(val >= 0 && val < step)
						step = val;
				}
			}
			
			if(step != int.MaxValue)
			{
				return mainStep + step;
			}
			
			return mainStep;
		}

		/// <summary>
		/// Updates the intro.
		/// </summary>
		public bool UpdateIntro(string currentUID)
		{
			if(IsEnable)
			{
				if(currentStep != null)
				{
					return currentStep.MatchAndAct(mainStep, currentUID);
				}else
				{
					var availableStep = NextAvailableStep();
					var lastStep = mainStep;
					if(steps != null)
					{
						foreach(var step in steps)
						{
							// The candidate is installed before it acts, since AddMainStep only
							// commits a main flow that is currentStep; both fields are restored if
							// it does not match.
							currentStep = step;
							mainStep = availableStep;
							// A main flow must have the next available id. A side flow needs
							// preStepID at or below the old mainStep and must not be in the saved
							// record.
							if((step.mainStepID == availableStep && step.IsMainStep) ||
							   (!step.IsMainStep && step.preStepID <= lastStep && !introRecord.stepsPassed.Contains(step.mainStepID))
							  )
							{
								if(step.MatchAndAct(availableStep, currentUID))
								{
									
									return true;
								}
							}
							
							currentStep = null;
							mainStep = lastStep;
						}
					}
				}
			}
			
			return false;
		}
		
		
		
		/// <summary>
		/// 添加一个引导流程
		/// 一个完整的引导流程: 可以包含多个子步骤
		/// </summary>
		/// <param name="step">Step.</param>
		public void AddStep( OBRONEX.Framework.IntroSystem.Stepflow step)
		{
			steps.Add(step);
		}

		private DisableTouch _disableFunc;
		private EnableTouch _enableFunc;
		/// <summary>
		/// Ons the action finished. 当子步骤的当前行为执行完毕时执行
		/// </summary>
		/// <param name="currentAction">Action.</param>
		public void OnActionFinished(IAction currentAction)
		{	
			currentStep.CommitActionFinished(currentAction);
			_disableFunc();
			// The rest runs on a later frame, with touch blocked in between.
			IntroductionExecutor.GetInstance().AddAction(
				() => {
					_enableFunc();
					if(currentStep != null)
					{
						currentStep.act();
					}
					
					if(onCurrentStepOver != null)
					{
						onCurrentStepOver();
						// One-shot: cleared after it fires.
						onCurrentStepOver = null;
					}
					
					UpdateIntro(IntroductionManager.TRIGGER_NEXT);
				}
			);
		}
		
		public void SetOnCurrentStepOver(Action onStepOver)
		{
			onCurrentStepOver = onStepOver;
		}
		
		public void AddCommitStep(Action<int> mainStepUp)
		{
			this.commitStep += mainStepUp;
		}
		
		public void CommitCurrentStep(int currentStep)
		{
			
			if(commitStep != null)
			{
				// Subscribers get the number after the finished one, so 4 gives 5.
				commitStep(currentStep+1);	
			}
		}
		
		/// <summary>
		/// Adds the main step.
		/// 主步骤调用一次。
		/// </summary>
		/// <param name="stepflow">Step.</param>
		public void AddMainStep(Framework.IntroSystem.Stepflow stepflow, bool clearCurrentStep = false)
		{
			//不使用 mainStep 数字递增的方式来获得新的 mainStep
			//使用 NextAvailableStep 来获得 mainstep
			//这是为了允许 mainStep 标志的非连续打乱顺序
			if(currentStep == stepflow && stepflow.IsMainStep && !stepflow.HasCommitted)
			{
				// HasCommitted stops a flow that reports at a key step and again at its end from
				// advancing twice.
				currentStep.HasCommitted = true;
				CommitCurrentStep(mainStep);
				var nextStep = NextAvailableStep();
				// NextAvailableStep returns mainStep while the finished flow still has that id, so
				// the counter steps by one. For example, with ids 1 and 3, finishing 1 sets
				// mainStep to 2, and the next UpdateIntro moves on to 3.
				if(nextStep != mainStep){
					mainStep = nextStep;
				}else
				{
					mainStep++;
				}
				
			}else if(!stepflow.IsMainStep && stepflow.NeedRecord && introRecord != null && 
				!introRecord.stepsPassed.Contains(stepflow.mainStepID))
				{
					introRecord.stepsPassed.Add(stepflow.mainStepID);
					if(introSaver != null)
					{
						introSaver(introRecord);
					}
				}
			
			if(clearCurrentStep)
				currentStep = null;
		}
		
		public void SetIntroRecord(IntroAssistant introRecord)
		{
			this.introRecord = introRecord;
		}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset()
		{
			// Only the counter is reset; registered flows and the active flow stay as they are.
			mainStep = 0;
		}
		
		/// <summary>
		/// Determines whether this instance is main step finished.
		/// </summary>
		/// <returns><c>true</c> if this instance is main step finished; otherwise, <c>false</c>.</returns>
		public bool IsMainStepFinished()
		{
			int total = 0;
			foreach(var step in steps)
			{
				if(step != null && step.IsMainStep)
				{
					total = Math.Max(step.mainStepID, total);
				}
			}
			
			// Example: with main ids 1 and 3, the intro is finished once mainStep reaches 4; with
			// no main flows, any mainStep above 0 counts.
			return mainStep > total;
		}
	}
}
