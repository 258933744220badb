/*
 * PvP walking variant. A blocked unit starts cheering when the ally ahead is cheering, attacks
 * when an obstacle is cached, and otherwise keeps its current state. A living unit that reaches
 * the bottom raises its side's flag on its own line and cheers.
 */
using COTK.Helpers;
using COTK.Models;
using model;
using UnityEngine;

namespace COTK.Controllers {
    public class PvPMoveState : MoveState {
        public PvPMoveState(BattleUnitController controller)
            : base(controller, 10) {
        }

        protected override void AfterReachNearest()
        {
            if (nearestFront != null && nearestFront.getState() == BattleUnitState.CHEER)
            {
                owner.getBattleUnit().setState(BattleUnitState.CHEER, false);
            }
            else if (nearestObstacle != null)
            {
                owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
            }
        }

        protected override void AfterReachBottom(){
			if (owner.getBattleUnit().getHP() > 0)
			{
				GameManager.getInstance().battleManager.FlagMgr.PullUpFlag(owner.getBattleUnit().getGameSide(), (int)owner.getBattleUnit().line);
				owner.getBattleUnit().setState(BattleUnitState.CHEER, false);
			}
        }
    }
}
