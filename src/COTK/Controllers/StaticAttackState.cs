/*
 * Attack state for units that do not move. Targeting prefers the base class's choice and otherwise
 * falls back to the nearest active enemy on any line, by straight-line distance. Before each
 * attack, a target on a line not collinear with this unit's is replaced by whatever that search
 * now returns.
 */
using System.Linq;
using COTK.Helpers;
using COTK.Models;
using model;
using UnityEngine;

namespace COTK.Controllers {
    public class StaticAttackState : AttackState {
        public StaticAttackState(BattleUnitController controller, BattleUnitState state)
            : base(controller, state) {
        }

        protected override IBattleUnit FindNearestTarget() {
            IBattleUnit target = null;
            float mindist = float.MaxValue;
            //现场有人，选人
            target = base.FindNearestTarget();
            if (target == null) {
                //现场没人，选地方建筑
                var targets = GameManager.getInstance().battleManager.GetActiveBattleUnit()
                    .Where(u => u.getGameSide() != owner.getBattleUnit().getGameSide());
                foreach (var structure in targets) {
                    // A distance of exactly zero is skipped; for example, enemies at 0, 4 and 2.5
                    // yield the one at 2.5.
                    if (((structure.getPosition() - owner.getPosition()).magnitude) < mindist &&
                        ((structure.getPosition() - owner.getPosition()).magnitude) > 0f) {
                        mindist = (structure.getPosition() - owner.getPosition()).magnitude;
                        target = structure;
                    }
                }
            }
            return target;
        }

        protected override void CheckBeforeAttack() {
            IBattleUnit t = owner.getBattleUnit().getAttackingTarget();
            if (t != null&&!BattleLineHelper.IsCollinear(t.line,owner.getBattleUnit().line)) {
                IBattleUnit nextTarget = FindNearestTarget();
                // A target is reassigned only when the search returns a different unit; the result
                // may be null when no enemy remains.
                if (nextTarget != t) {
                    owner.getBattleUnit().setAttackingTarget(nextTarget);
                }
            }
        }
    }
}
