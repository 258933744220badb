/*
 * Stationary guard behaviour. On entry it enables every skill of a hero unit, clears the attack
 * target, places the unit on the path finder at its rounded tile, faces it by side and sets it
 * IDLE. Act counts ticks, and every LOOP_TURN ticks it scans active enemies within range,
 * attacking the first one found.
 */
using System.Linq;
using COTK.Helpers;
using COTK.Models;
using model;
using UnityEngine;

namespace COTK.Controllers {
    public class PatrolState : IBattleState {
        private BattleUnitState nextState;
        private int currentTurn;
        float[] currentPos;
        readonly int LOOP_TURN = 10;
        public PatrolState(BattleUnitController owner, BattleUnitState nextState = BattleUnitState.ATTACK)
            : base(owner) {
            this.owner = owner;
            this.nextState = nextState;
            // Starting the counter at the ID modulo 10 spreads units' scans over different ticks;
            // for example, ID 23 starts at 3, so its first scan happens on its eighth act.
            currentTurn = owner.getBattleUnit().getID() % LOOP_TURN;
        }

        public override void enterState() {
            //开启所有技能
            if (owner.getBattleUnit() is HeroUnitModel) {
                HeroUnitModel heroModel = (HeroUnitModel)owner.getBattleUnit();
                if (heroModel != null) {
                    foreach (var skill in heroModel.getSkills()) {
                        skill.setEnable(true, heroModel.getRenderLayer());
                    }
                }
            }
            owner.getBattleUnit().setAttackingTarget(null);
            currentPos = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
            GameManager.getInstance().getPathFinder().moveOn(owner.getBattleUnit(), new int[] { Mathf.RoundToInt(currentPos[0]), Mathf.RoundToInt(currentPos[1]) });

            if (owner.getBattleUnit().getGameSide() == GameSide.attacker) {
                owner.setDirection(Vector3.right);
            }
            if (owner.getBattleUnit().getGameSide() == GameSide.defencer) {
                owner.setDirection(Vector3.left);
            }
            owner.getBattleUnit().setState(BattleUnitState.IDLE, false);
        }

        public override void act() {
            if (currentTurn >= LOOP_TURN) {
                // Reset to 0 and then incremented below, so the next scan comes exactly 10 acts
                // later.
                currentTurn = 0;
                var list = GameManager.getInstance().battleManager.GetActiveBattleUnit()
                    .Where(target => (owner.getBattleUnit().getGameSide() != target.getGameSide()))
                    .Where(target => BattleUnitHelpers.IsTargetInRange(owner.getBattleUnit(), target));

                if (list.Count() > 0) {
                    // The first in-range enemy in list order is chosen, not the nearest one.
                    owner.getBattleUnit().setAttackingTarget(list.ElementAt(0));
                    owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
                }
            }
            currentTurn++;
        }

        public override void exit() {
        }
    }
}
