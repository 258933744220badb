/*
 * Skill-casting state. It does nothing on entry or per tick, and when its animation loop completes
 * it zeroes a hero's idleTime and returns the unit to READY. Leaving the state also hides the main
 * skill's range and zeroes idleTime.
 */
using COTK.Models;
using model;
using UnityEngine;

namespace COTK.Controllers {
    public class SkillState : IBattleState {
        public SkillState(BattleUnitController controller) : base(controller) {
        }

        public override void enterState() {
        }

        public override void act() {
        }

        public override void exit() {
            if (owner.getBattleUnit() is HeroUnitModel) {
                HeroUnitModel heroModel = (HeroUnitModel)owner.getBattleUnit();
                if (heroModel.getMainSkill() != null) {
                    heroModel.getMainSkill().hideRange();
                }
                heroModel.idleTime = 0f;
            }
        }

        public override void OnLoop() {
            if (owner.getBattleUnit() is HeroUnitModel) {
                HeroUnitModel heroModel = (HeroUnitModel)owner.getBattleUnit();
                // With idleTime at zero, ReadyState's deadline equals its entry time, so it
                // decides almost at once instead of waiting.
                heroModel.idleTime = 0f;
            }
            owner.getBattleUnit().setState(BattleUnitState.READY, false);
        }
    }
}
