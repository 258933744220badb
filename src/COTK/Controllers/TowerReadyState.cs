/*
 * A ready state for the tower boss that faces the owner along negative x on entry and then does
 * nothing each frame.
 */
using model;
using COTK.Controllers;
using UnityEngine;

namespace COTK.Controllers
{
    public class TowerReadyState : ReadyState
    {
        /// <summary>
        /// Passes BattleUnitState.IDLE to the base state, not a patrol state.
        /// </summary>
        public TowerReadyState(HeroController controller)
            : base(controller, BattleUnitState.IDLE)
        {
        }

        public override void enterState()
        {
            base.enterState();
            // Runs after the base entry logic, so this facing is the one that remains.
            owner.setDirection(-Vector3.right);
        }

        public override void act()
        {
            //do nothing
        }
    }
}
