/*
 * Base for per-unit controllers that drive one current IBattleState. changeState exits the old
 * state and enters the new one, act forwards each tick while the controller is active, and
 * OnAnimLoop forwards animation loop ends. Attack and skill callbacks registered here are invoked
 * when animation key turns call dealAttack and ReleaseSkill.
 */
using System;
using animation;
using model;
using OBRONEX.BattleModel;
using UnityEngine;

namespace COTK.Controllers
{


	public abstract class BattleUnitController
	{
		protected IBattleState[] states;
		protected IBattleState currentState;
		protected Transform root;
		protected IBattleUnit battleUnit;

		protected DealAttack _dealAttack;
		protected Action _onSkill;
		protected bool active;

		public BattleUnitController (IBattleUnit model)
		{
			root = model.getRoot ();
			this.battleUnit = model;
			int count = Enum.GetValues (typeof(BattleUnitState)).Length;
			// One slot per BattleUnitState value, left empty here.
			states = new IBattleState[count];
			active = true;
		}

		public void OnAnimLoop(){
			// loop
			if(currentState != null){
				currentState.OnLoop();
			}
		}

		public bool isActive ()
		{
			return active;
		}

		public void setActive (bool active)
		{
			this.active = active;
		}

		public Vector3 getPosition ()
		{
			if (root != null) {
				return root.position;
			}
			return Vector3.zero;
		}

		public IBattleUnit getBattleUnit ()
		{
			return battleUnit;
		}

		public void addDealAttack (DealAttack dealAtk)
		{
			// Handlers accumulate, and dealAttack invokes every added one, whereas
			// SetOnSkillRelease replaces the single skill callback.
			_dealAttack += dealAtk;
		}

		public void SetOnSkillRelease (Action onSkillRelease)
		{
			_onSkill = onSkillRelease;
		}

		public void ReleaseSkill ()
		{
			if (_onSkill != null)
				_onSkill ();
		}

		public void dealAttack ()
		{

			if (_dealAttack != null) {
				_dealAttack ();
			}
		}

		public virtual void changeState (IBattleState nextState)
		{
			// Entering the state already current is skipped unless it allows re-entry, in which
			// case it is exited and entered again.
			if (currentState != nextState || (currentState != null && currentState.AllowReEnter ())) {
				if (currentState != null) {
					currentState.exit ();
					
				}
				currentState = nextState;
				nextState.enterState ();
			}
		}

		public virtual void act ()
		{
			// An inactive controller keeps its current state but stops ticking it.
			if (currentState != null && active) {
				currentState.act ();
			}
		}

		public abstract void onEvent (GameEvent evt);

		public abstract void setDirection (Vector3 dir);

		public abstract void move (Vector3 dir, float speedScale = 1);

		public abstract void setPosition (Vector3 position);

	}


}
