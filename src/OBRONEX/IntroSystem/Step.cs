/*
 * One step of a Stepflow: condition groups decide when it may start, and a list of actions runs
 * one per act call. The first act pushes the step's data fakers onto the owner flow. StepOver ends
 * the conditions and pops fakerRestoreCount fakers back off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace OBRONEX.IntroSystem
{
	public class Step
	{
		/// <summary>
		/// Groups are combined with AND; the conditions inside one group are combined with OR.
		/// </summary>
		private List<ICondition[]> conditions;
		private List<IAction> actions;
		private IDataFaker[] fakers;
		private bool faked;
		
		//mainstep add 更新 mainstep， 主要用于step内子步骤的更新
		public bool IsKeyStep = false;
		/// <summary>
		/// Index of the next action to run, not of a step.
		/// </summary>
		[NonSerialized]
		private int currentStepIdx;
		
		private OBRONEX.Framework.IntroSystem.Stepflow owner;

		private IAction _currentAction;
		
		public Step(OBRONEX.Framework.IntroSystem.Stepflow owner)
		{
			actions = new List<IAction>();
			faked = false;
			this.owner = owner;
		}

		public IAction currentAction
		{
			get{return _currentAction;}
		}

		public void SetConditions(List<ICondition[]> conditions)
		{
			this.conditions = conditions;
		}
		
		public void SetDataFakers(IDataFaker[] fakers)
		{
			this.fakers = fakers;
		}
		
		public bool IsFinalAction()
		{
			// True once every action has been started, and also for a step with no actions.
			return currentStepIdx >= actions.Count;
		}
		
		/// <summary>
		/// Executes an action and return a boolean
		/// 执行单步骤内的单个 action，并返回 true, 无剩余 action 返回 false
		/// </summary>
		/// <returns><c>true</c>, if action was explored,<c>false</c> otherwise.</returns>
		/// <param name="introMgr">Reference to introduction manager.</param>
		public bool act(IntroductionManager introMgr)
		{
			if(!faked && fakers != null)
			{
				faked = true;
				if(owner != null)owner.PushFaker(fakers);
			}
			
			if(currentStepIdx < actions.Count)
			{
				_currentAction = actions[currentStepIdx];;
				currentStepIdx++;
				_currentAction.act();
			}
			
			
			// True only when more actions remain after the one just run.
			if(currentStepIdx < actions.Count) 
			{
				return true;
			}
			return false;
		}
		
		public void AddAction(IAction action)
		{
            if (action != null) actions.Add(action);
		}
		
		/// <summary>
		/// Steps the step over.
		/// 对应一个单步骤内的所有引导行为执行完毕时调用。重新设置下一个步骤所需要的条件，同时还原试图修改的数据。
		/// </summary>
		public void StepOver()
		{
			foreach(ICondition[]  cs in conditions)
			{
				foreach(var c in cs)
				{
					if(c != null)c.onConditionOver();
				}
			}
			
			if(faked && fakers != null)owner.PopFaker(fakerRestoreCount);
		}
		
		/// <summary>
		/// Match the specified step.
		/// </summary>
		/// <param name="step">Step.</param>
		public bool match(int step, string currentUID)
		{
			if(conditions != null)
			{
				foreach(ICondition[] cs in conditions)
				{
					bool condictionSatisfied = false;
					foreach(var c in cs)
					{
						// Every condition in a group is asked, even after one has matched. A null
						// list matches; an empty group does not.
						if(c != null && c.match(step, currentUID)){
							condictionSatisfied = true;
						}
					}
					
					if(condictionSatisfied == false)
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// How many fakers StepOver restores. It is 0 by default, so nothing is restored unless it
		/// is set.
		/// </summary>
		public int fakerRestoreCount = 0;
	}
}
