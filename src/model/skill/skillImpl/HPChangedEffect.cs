/*
 * Changes a hero's HP by a flat amount plus a scaled physical or magic attribute. Only losses are
 * reported, through a SKILL_HPCHANGED event.
 */
using OBRONEX.BattleModel;
using model;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class HPChangedEffect: IEffect
    {
        protected int hpChanged;
        protected float ratio;
        protected DamageType type;
        public HPChangedEffect (int hpChanged, HeroUnitModel heroModel, float ratio = 0, DamageType type = DamageType.PHYSICAL) : base(heroModel)
        {
            this.hpChanged = hpChanged;
            this.ratio = ratio;
            this.type = type;
        }
        public override void effectOn (IBattleUnit attackable)
        {
            if (attackable is HeroUnitModel)
            {
                // Dead heroes are skipped unless they carry the deadlyHit mark, which OnDeadlyHit
                // adds on owner death. The mark is removed here, so it allows one change only.
                if (attackable.getHP() > 0 || attackable.HasMark("deadlyHit"))
                {
                    HeroUnitModel attackableUnit = (HeroUnitModel)(attackable);
                    attackable.RemoveMark("deadlyHit");
                    int attribute = 0;
                    switch(type)
                    {
                        case DamageType.PHYSICAL:
                            attribute = attackableUnit.character.physicDamage;
                            break;
                        case DamageType.MAGIC:
                            attribute = attackableUnit.character.magicDamage;
                            break;
                        default:
                            break;
                    }
                    // hpChanged 50 with physical damage 300 and ratio 0.2 adds 110; a negative
                    // total is subtracted instead.
                    int count = (int)(hpChanged + attribute * ratio);
                    attackableUnit.setHP(attackableUnit.getHP() + count);
                    // Heals and zero changes raise no event; a loss sends its negative amount.
                    if (count<0)
                    {
                        BattleEvent e = new BattleEvent(BattleEventType.SKILL_HPCHANGED);
                        e.AddArg(count);
                        attackableUnit.character.NotifyAll(e);
                    }
                }
            }
        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {
			//nothing to reset, so no need
        }
    }
}
