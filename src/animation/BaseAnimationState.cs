/*
 * Base for animation states driven by discrete turns. Each act call advances a fractional turn
 * counter by turnScale and fires the ITurnLogic objects registered for every whole turn crossed,
 * wrapping at totalTurn. The public pause, restore, enter and exit methods update currentStatus
 * and then call the matching subclass hook. A non-persistent state registers a FuncStateOver on
 * its last turn to report completion to its AnimationStateMachine. A persistent one registers an
 * AnimStart on turn 0, so its enter hook runs again on every loop.
 */
using UnityEngine;
using System.Collections.Generic;
using animation.anims;

namespace animation
{
//单一动画默认带循环+结束回调
public abstract class BaseAnimationState {
	private static int idx = 0;
	/// <summary>
	/// Each instance takes the next value of a shared static counter, so ids follow construction
	/// order.
	/// </summary>
	protected int machineID = idx++;
	//异常状态打断标识，默认可以打断异常状态
	protected bool _interruptable;
	//优先级属性

	protected int _priority;
	//标记是否常驻动画，默认为非常驻动画
	protected bool _isPersistant;

	//当前状态内总回合数和当前所在回合数

	protected int _totalTurn;
	public int totalTurn {
		get {
			return _totalTurn;
		}
	}
	protected float currentTurn;
	protected float turnScale;
	
	protected int lastTurn;
	//总时间
	protected float _timeTotal;

	//本状态机内注册监听器组合

	protected LinkedList<ITurnLogic>[] turnListeners;
	
	//状态机

	protected AnimationStateMachine _owner;
	//动画播放器

	protected Transform animOwner;

	public virtual void setTurnScale(float turnScale) {
		this.turnScale = turnScale;
	}
	
	protected StateStatus currentStatus; 

	
	public StateStatus getStatus() {
		return currentStatus;
	}

	public Transform getAnimationOwner() {
		return animOwner;
	}
	//构造设置最大回合数=总时间片总数，默认为非常驻动画
	public BaseAnimationState(AnimationStateMachine owner, Transform animOwner, int totalTurn, float timePerturn, bool persistant = false) {
		_totalTurn = totalTurn;
		turnListeners = new LinkedList<ITurnLogic>[_totalTurn];
		for (int i = 0; i < _totalTurn; i++) {
			turnListeners[i] = new LinkedList<ITurnLogic>();
		}
		// Total time is turn length times turn count; subclasses divide clip length by it to get a
		// playback speed.
		_timeTotal = timePerturn * _totalTurn;
		_owner = owner;
		this.animOwner = animOwner;
		_isPersistant = persistant;
		// Starting at -1 lets the first act reach turn 0.
		currentTurn = -1;
		turnScale = 1;
		currentStatus = StateStatus.NOTACTIVATED;
		_interruptable = true;
		if (!persistant) {
			addTurnLogic(totalTurn - 1, new FuncStateOver(owner, this));
		} else {
			addTurnLogic(0, new AnimStart(this));
		}
	}

	//动画结束回调

	protected virtual void onAnimOver() {

	}
	
	public int getTotalTurn() {
		return _totalTurn;
	}
	
	public virtual void addTurnLogic(int turn, ITurnLogic turnLogic) {
		if (turnListeners[turn] == null) {
			turnListeners[turn] = new LinkedList<ITurnLogic>();
		} else {
			turnListeners[turn].AddLast(turnLogic);
		}
	}

	public LinkedList<ITurnLogic> getTurnLogics(int turn) {
		return turnListeners[turn];
	}

	public virtual bool isPersistant {
		get {
			return _isPersistant;
		}
	}

	public virtual bool interruptable {
		get {
			return _interruptable;
		}
		set {
			_interruptable = value;
		}
	}
	
	public virtual int priority {
		get {
			return _priority;
		}
		set {
			_priority = value;
		}
	}
	
	// calls doOnPause
	public void pause() {
		currentStatus = StateStatus.PAUSED;
		doOnPause();
	}
	
	// calls doOnRestore
	public void restore() {
		currentStatus = StateStatus.RUNNING;
		doOnRestore();
	}

	// calls doOnEnter
	public void onEnter() {
		currentStatus = StateStatus.RUNNING;
		currentTurn = -1;
		lastTurn = -1;
		doOnEnter();
	}

	// call doOnExit
	public void onExit() {
		currentStatus = StateStatus.OVER;
		currentTurn = -1;
		lastTurn = -1;
		doOnExit();
	}

	/// <summary>
	/// With totalTurn 4 and turnScale 2, successive calls move currentTurn from -1 to 1, 1 to 3 and
	/// 3 to 5. They fire turns 0 and 1, then 2 and 3, then 0 and 1 again, after which currentTurn
	/// wraps to 1; onTurn receives the unwrapped index, here 4 and 5.
	/// </summary>
	public void act() {
		currentTurn += turnScale;
		for (int i = this.lastTurn + 1,
		     iTurn = (int)currentTurn;
		     i <= iTurn;
		     i++) {
			this.lastTurn = i % _totalTurn;
			LinkedList < ITurnLogic > list = turnListeners[i % _totalTurn];
			foreach (ITurnLogic turnLogic in list) {
				turnLogic.onTurn(i);
			}
		}
		while (currentTurn >= _totalTurn) {
			currentTurn -= _totalTurn;
		}
	}

	protected abstract void doOnPause();

	protected abstract void doOnRestore();
	
	protected abstract void doOnEnter();

	protected abstract void doOnExit();

	public class AnimStart:ITurnLogic {
		private BaseAnimationState owner;

		public AnimStart(BaseAnimationState owner) {
			this.owner = owner;
		}

		/// <summary>
		/// Calls the owner's enter hook directly, without changing currentStatus or the turn
		/// counters.
		/// </summary>
		public void onTurn(int turn) {
			owner.doOnEnter();
		}
	}

	public class FuncStateOver:ITurnLogic {
		private AnimationStateMachine owner;
		private BaseAnimationState state;

		public FuncStateOver(AnimationStateMachine owner,BaseAnimationState state) {
			this.owner = owner;
			this.state = state;
		}

		public void onTurn(int turn) {
			owner.onCurrentStateOver(state);
		}
	}

}
}
