/*
 * A state with no behaviour of its own: entering, acting and exiting all do nothing, so the unit
 * stays in IDLE until something else changes its state.
 */
using model;
using utils;


using COTK.Controllers;
using COTK.Models;
using COTK.Game;



namespace COTK.Controllers
{
	public class IdleState : IBattleState
	{
		private BattleUnitController controller;
		
		public IdleState(BattleUnitController controller) : base(controller)
		{
			this.controller = controller;
		}
		
		public override void enterState()
		{
		}
		
		public override void  act()
		{
		}
		
		public override void  exit()
		{
		}
	}
}
