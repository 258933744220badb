/*
 * Animation state that runs a sequence of child states back to back within its own turn budget.
 * addState appends a child only if the children's turn counts still fit in totalTurn, and it
 * registers an AnimSwitcher on the turn where that child ends. When a switcher fires, it exits the
 * current child and enters the next, wrapping to the first after the last. Pause, restore and exit
 * go to the current child, and a turn scale change goes to every child.
 */
using System.Collections.Generic;
using UnityEngine;
using animation.anims;

namespace animation
{
public class MultiStageAnimationState:BaseAnimationState {
	private LinkedList<BaseAnimationState> baseStates;
	private BaseAnimationState currentState;
	protected float timePerturn;

	public MultiStageAnimationState(AnimationStateMachine owner, Transform animOwner, int totalTurn, float timePerturn, bool persistant = false) : base(owner, animOwner, totalTurn, timePerturn, persistant) {
		baseStates = new LinkedList<BaseAnimationState>();
		this.timePerturn = timePerturn;
	}

	public override void setTurnScale(float turnScale) {
		foreach (var baseState in baseStates) {
			baseState.setTurnScale(turnScale);
		}
		base.setTurnScale(turnScale);
	}

	public bool addState(BaseAnimationState state) {
		if (state.totalTurn>0) {
			int count = 0;
			// turnScale here holds the new child's turn count. With totalTurn 10 and children of 4
			// and 3 turns, the switchers sit on turns 3 and 6; a further 4-turn child would make
			// 11, so it is rejected with false.
			int turnScale = state.totalTurn;
			foreach (var baseState in baseStates) {
				count += baseState.totalTurn;
			}
			if (count+turnScale<=_totalTurn) {
				baseStates.AddLast(state);
				if (currentState == null) {
					currentState = baseStates.First.Value;
				}
				state.setTurnScale(this.turnScale);
				//注册动画切换器
				addTurnLogic(count+turnScale-1, new AnimSwitcher(this));
				return true;
			}
		}
		return false;
	}

	protected override void doOnPause() {
		if (currentState!=null) {
			currentState.pause();
		}
	}

	protected override void doOnRestore() {
		if (currentState!=null) {
			currentState.restore();
		}
	}

	protected override void doOnEnter() {
		if (baseStates.Count > 0) {
			// Entering always restarts from the first child.
			currentState = baseStates.First.Value;
			currentState.onEnter();
		}


	}
	
	protected override void doOnExit() {
		if (currentState!=null) {
			currentState.onExit();
		}
	}

	protected class AnimSwitcher:ITurnLogic {
		private MultiStageAnimationState stateOwner;
		
		public AnimSwitcher(MultiStageAnimationState state) {
			stateOwner = state;
		}

		public void onTurn(int turn) {
			// Skipped unless the state is RUNNING (set by onEnter and restore).
			if (stateOwner.currentState!=null && stateOwner.getStatus()== StateStatus.RUNNING) {
				LinkedListNode<BaseAnimationState> node = stateOwner.baseStates.Find(stateOwner.currentState);
				stateOwner.currentState.onExit();
				if (node.Next != null) {
					BaseAnimationState nextState = node.Next.Value;
					nextState.onEnter();
					stateOwner.currentState = nextState;
				}
				else if(stateOwner.baseStates.Count>0){
					BaseAnimationState firstState = stateOwner.baseStates.First.Value;
					if (firstState != null) {
						firstState.onEnter();
					}
					stateOwner.currentState = firstState;
				}
			}
		}
	}
}
}
