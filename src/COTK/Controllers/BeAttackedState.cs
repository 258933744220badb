/*
 * Hit-reaction state that does nothing per tick and ends when its animation loops, returning the
 * unit to READY.
 */
using animation;
using COTK.Controllers;
using model;
using OBRONEX.BattleModel;
using UnityEngine;

namespace COTK.Controllers
{
	public class BeAttackedState : IBattleState
	{
		private float startTime = -1;
		private float timePeriod;
		private BattleUnitState previousState;

		public BeAttackedState (BattleUnitController controller) : base(controller)
		{

		}

		public override void enterState ()
		{
			// Recorded on entry because OnLoop needs to know whether the hit interrupted an
			// attack.
			previousState = owner.getBattleUnit ().PreviousState;
			startTime = -1;

		}

		public override void act ()
		{
		}

		public override void exit ()
		{
		}

		public override void OnLoop()
		{
			if(previousState == BattleUnitState.ATTACK && owner.getBattleUnit() is COTK.Models.HeroUnitModel) {
				var model = (COTK.Models.HeroUnitModel) owner.getBattleUnit();
				// An attack cut short by a hit refills a used-up idleTime with attackTime before
				// the unit goes back to READY.
				if(model.idleTime <= 0.0f) {
					model.idleTime = model.attackTime;
					Debug.Log("rest idle time: " + model.idleTime);
				}
			}
			owner.getBattleUnit().setState(BattleUnitState.READY, false);
		}

	}
}
