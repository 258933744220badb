/*
 * Charge-up state for a hero's main skill. Entering spends the skill and plays the unit's charge
 * sound, and act does nothing. The animation loop ends the show by hiding the skill range,
 * reporting a normal finish to the controller and switching to SKILL. If the state is left before
 * a loop ends, exit hides the range and reports preparation as interrupted.
 */
using COTK.Models;
using model;
using utils;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK.Controllers {
    public class SkillShowState : IBattleState {
        protected HeroController heroController;
        /// <summary>
        /// Distinguishes a finished show from an interrupted one; it is reset on every entry so
        /// exit can tell them apart.
        /// </summary>
        protected bool showFinished;

        public SkillShowState(HeroController owner) : base(owner) {
            heroController = owner;
        }
        public override void enterState() {
            showFinished = false;
            heroController.CostSkill();
            IBattleUnit bu = heroController.getBattleUnit();
            if (bu is HeroUnitModel) {
                MobSource data = SourceCache<MobSource>.GetSource(bu.getID());
                AudioManager.getInstance().PlaySound(data.ChargeSound, false); //蓄力时播放蓄力音效
                HeroUnitModel model = (HeroUnitModel)bu;
            }
        }
        public override void act() {

        }

        public override void exit() {
            if (!showFinished) {
                HideRange();
                heroController.SkillPrepareOver(true);
            }
        }

        private void HideRange() {
            if (owner.getBattleUnit() is HeroUnitModel) {
                HeroUnitModel heroModel = (HeroUnitModel)owner.getBattleUnit();
                if (heroModel.getMainSkill() != null) {
                    //隐藏技能范围
                    heroModel.getMainSkill().hideRange();

                }
            }
        }

        public override void OnLoop() {
            HideRange();
            showFinished = true;
            // Must come before the SKILL switch, because that switch runs exit, which would
            // otherwise report an interruption if showFinished were still false.
            heroController.SkillPrepareOver(false);
            heroController.getBattleUnit().setState(BattleUnitState.SKILL, false);
        }
    }
}
