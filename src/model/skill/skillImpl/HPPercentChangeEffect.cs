/*
 * Changes a hero's HP by a fraction of its total, truncated: 0.15 on a total of 2000 adds 300, and
 * a negative fraction removes HP. Every call, gains and zero included, sends a SKILL_HPCHANGED
 * event with the amount. Non-hero units are ignored.
 */
using OBRONEX.BattleModel;
using model;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class HPPercentChangeEffect: IEffect
    {
        protected float recoverPercent;
        public HPPercentChangeEffect (float recoverPercent, HeroUnitModel heroModel) : base(heroModel)
        {
            this.recoverPercent = recoverPercent;
        }
        public override void effectOn (IBattleUnit attackable)
        {

            if (attackable is HeroUnitModel)
            {
                HeroUnitModel attackableUnit = (HeroUnitModel)(attackable);
                int count = (int)(recoverPercent * attackableUnit.getTotalHP());
                attackableUnit.setHP(attackableUnit.getHP() + count);
                BattleEvent e = new BattleEvent(BattleEventType.SKILL_HPCHANGED);
                e.AddArg(count);
                attackableUnit.character.NotifyAll(e);
            }
        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {
            //nothing to reset
        }
    }
}
