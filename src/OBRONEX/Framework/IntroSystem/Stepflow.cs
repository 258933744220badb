using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using System;

namespace OBRONEX.Framework.IntroSystem
{
	/// <summary>
	/// Stepflow. 单个 mainstep 包含的 steps
	/// 
	/// 一个完整的引导流程: 可以包含多个子步骤
	/// 
	/// 每一个子步骤又可以包含一下内容:
	///
	/// 1.当步骤开始执行前需要做什么
	/// 2.当步骤结束后需要做什么
	/// </summary>
	public class Stepflow
	{
		//当前 step 的 index
		private int currentStepIdx = 0;
		//标志当前引导的方法是否匹配被匹配
		//因为我们允许并行引导流程，但又不允许相同的流程并行
		//所以， currentStepMatched 用来避免相同的引导流程获得执行
		private bool currentStepMatched = false;

		//steps added in
		private List<OBRONEX.IntroSystem.Step> steps = new List<Step>();
		
		/// <summary>
		/// A whole guided flow: sub-steps run in order, one matched at a time; finishing the last
		/// one reports to the manager.
		/// </summary>
		private IntroductionManager introManager;

		private OBRONEX.IntroSystem.Step currentStep;
		
		public bool HasCommitted = false;

		
		/// <summary>
		/// Fakers of all sub-steps stack here, so restores run in the reverse order of the fakes.
		/// </summary>
		private Stack<IDataFaker> faker = new Stack<IDataFaker>();
		private bool fakerTriggered = false;
		
		public int mainStepID;
		public int preStepID;
		
		public Stepflow(IntroductionManager introManager, bool isMainStep = false, bool needRecord = false)
		{
			this.introManager = introManager;
			IsMainStep = isMainStep;
			fakerTriggered = false;
			
			NeedRecord = needRecord;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is main step.
		/// </summary>
		/// <value><c>true</c> if this instance is main step; otherwise, <c>false</c>.</value>
		public bool IsMainStep
		{
			get;
			private set;
		}
		
		public bool NeedRecord
		{
			get;
			private set;
		}

		/// <summary>
		/// 添加一个子步骤 Step
		/// Adds the step.
		/// 
		/// 引导继过 step 中所有 action 执行后结束，那么引导自动进入到下一个 step，如此执行下一个 step 中的
		/// 所有 action, 直到所有 action 被执行
		/// </summary>
		/// <param name="step">Step.</param>
		public void AddStep( OBRONEX.IntroSystem.Step step)
		{
			steps.Add(step);
		}
		
		/// <summary>
		/// Matchs the current step and acts it.
		/// </summary>
		/// <param name="mainStep">Main step.</param>
		/// <param name="UIID">UI id.</param>
		public bool MatchAndAct(int mainStep, string UIID)
		{
			
			if(!fakerTriggered)
			{
				fakerTriggered = true;
			}
			
			// currentStepMatched blocks a second match of the same flow until the running sub-step
			// finishes.
			if(currentStepIdx < steps.Count && steps[currentStepIdx].match(mainStep, UIID) && currentStepMatched == false)
			{
				currentStepMatched = true;
				currentStep = steps[currentStepIdx];
			    	steps[currentStepIdx].act(introManager);
                		return true;
			}
			
			return false;
		}
		
		public void PushFaker(IDataFaker[] fakers)
		{
			if(fakers != null)
			{
				if(faker != null)
				{
					foreach(var f in fakers)
					{
						if(f != null)
						{
							f.FakeData();
							faker.Push(f);
						}
					}
				}
			}
		}
		
		public void PopFaker(int count)
		{
			while(count > 0)
			{
				count--;
				if(faker.Count > 0)
				{
					faker.Pop().RestoreData();
				}
			}
		}
		
		/// <summary>
		/// 提交一个行为执行完毕
		/// </summary>
		/// <param name="currentAction"></param>
		public void CommitActionFinished(IAction currentAction)
		{
			// Only the action this flow started counts; stale or foreign actions are ignored.
			if(currentStep != null && currentStep.currentAction == currentAction)
			{
				var step = steps[currentStepIdx];
				if(step.IsFinalAction())
				{
					step.StepOver();
					currentStepIdx++;
					currentStepMatched = false;
				}
				
				// Reached on the last sub-step or a key step; only the end of the flow clears the
				// manager's current flow.
				if((currentStepIdx >= steps.Count || step.IsKeyStep) && introManager != null)
				{
					if(currentStepIdx >= steps.Count)
					{
						introManager.AddMainStep(this, true);
					}else
					{
						introManager.AddMainStep(this);
					}
					
				}
			}
		}
		
		public void act()
		{
			Step step = null;
			if(currentStepIdx < steps.Count && currentStepMatched == true)
			{
				step = steps[currentStepIdx];
				step.act(introManager);
			}
		}
	}
}
