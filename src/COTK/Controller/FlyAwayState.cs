/*
 * Pushes a battle unit sideways for a short time, then puts it back in READY. enterState picks a
 * left or right axis from the given direction and records the start time. Each act call then moves
 * the controller along that axis until timePeriod seconds have passed.
 */
using UnityEngine;
using COTK.Controllers;
using COTK.Game;
using COTK.Controller;

using model;

namespace COTK.Controller
{
	public class FlyAwayState : IBattleState
	{
		private BattleUnitController controller;
		private Vector3 flyDir;
		private Vector3 moveDir;
		private float timePeriod;
		private float startTime;
		private static readonly float FLY_SPEED = 0.1f;
		
		public FlyAwayState (BattleUnitController controller, Vector3 dir, float time=0.1f) : base(controller)
		{
			
			this.controller = controller;
			flyDir = dir;
			timePeriod = time;
		}

		public override void enterState()
		{
			// moveDir is taken from whether flyDir points left or right, and act moves along it.
			if( Vector3.Dot(flyDir, Vector3.left)>0 )
			{
				moveDir = Vector3.left;
			}
			else
			{
				// A zero or purely vertical flyDir has a dot product of zero with left and ends up
				// here, so it flies right.
				moveDir = Vector3.right;
			}
			startTime = Time.time;
		}

		public override void act()
		{
			if( Time.time-startTime < timePeriod)
			{
				controller.move(FLY_SPEED*moveDir, 1);
			}
			else
			{
				controller.getBattleUnit().setState(BattleUnitState.READY, false);
			}
		}

		public override void  exit()
		{
			
		}
	}
}
