/*
 * PvP ready state: a unit keeps cheering only while it and the unit it collides with ahead are
 * both cheering. When nothing is in attack range, the unit goes back to walking instead of idling.
 */
using COTK.Helpers;
using COTK.Models;
using model;
using model.skill;

namespace COTK.Controllers {
    public class PVPReadyState : ReadyState {
        public PVPReadyState(HeroController owner, BattleUnitState state = BattleUnitState.WALK) : base(owner, state) {
        }

        protected override bool CheckCheer() {

            IBattleUnit nearestUnit = null;
            // Because of short-circuiting, the forward collision scan runs only for a unit that is
            // already cheering.
            bool collide = owner.getBattleUnit().getState() == BattleUnitState.CHEER && IsCollide(out nearestUnit);
            return collide && (nearestUnit != null && nearestUnit.getState() == BattleUnitState.CHEER);
        }
        protected override void CheckAttackableInRange() {
            if (HasAttackableInRange()) {
                owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
            } else {
                owner.getBattleUnit().setState(BattleUnitState.WALK, false);
            }
        }
    }
}
