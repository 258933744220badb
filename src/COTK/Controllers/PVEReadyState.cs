/*
 * Runs the ordinary ready-state logic only while the current map reports a boss position; without
 * one, each act returns without touching the unit's state.
 */
using COTK.Helpers;
using COTK.Models;
using model;
using model.skill;

namespace COTK.Controllers {
    public class PVEReadyState : ReadyState {
        public PVEReadyState(HeroController controller, BattleUnitState state = BattleUnitState.WALK) : base(controller, state) {
        }

        public override void act() {
            var bossPos = BattleUnitHelpers.GetBossPosition(GameManager.getInstance().battleManager.GetCurretMapUnits());
            if (bossPos == null) return;
            base.act();
        }
    }
}
