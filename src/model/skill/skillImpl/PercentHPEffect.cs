/*
 * Deals DIRECT damage equal to a fraction of the target's current HP, truncated, credited to the
 * owner passed first to the constructor. A fraction of 0.25 on 800 HP deals 200; a null target is
 * skipped.
 */
using model;
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class PercentHPEffect: IEffect
    {
        private float hpPercent;
        HeroUnitModel owner;
        public PercentHPEffect (HeroUnitModel owner, float hpPercent, HeroUnitModel heroModel) : base(heroModel)
        {
            this.hpPercent = hpPercent;
            this.owner = owner;
        }
        public override void effectOn (IBattleUnit attackable)
        {

            if (attackable != null)
            {
                Damage damage = new Damage(DamageType.DIRECT, (int)(attackable.getHP() * hpPercent));
                attackable.onDamage(damage, owner);
            }
        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {
        }
    }
}
