/*
 * Gives a hero a shield of extra hit points by attaching an ExtraHP damage processor to its
 * character. The amount is a flat value plus a scaled physical or magic attribute. The defence
 * flag picks which damage layer the shield sits in. Non-hero units are ignored.
 */
using System;
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class ExtraHPEffect : IEffect
    {
        int extraHP;
        private bool defence;
        // 法系袍泽的额外血量是否受武力/法术影响
        DamageType heroAttr;
        private float ratio;

        private DamageType[] damageToAbsorb;
        public ExtraHPEffect (int extraHP, HeroUnitModel heroOwner, bool defence = false, 
            float ratio = 0, DamageType heroAttr = DamageType.MAGIC, DamageType[] damageToAbsort = null) : base(heroOwner)
        {
            this.ratio = ratio;
            this.extraHP = extraHP;
            this.defence = defence;
            this.heroAttr = heroAttr;
            this.damageToAbsorb = damageToAbsort;
        }

        public override void effectOn (IBattleUnit attackable)
        {
            if (attackable is HeroUnitModel)
            {
                HeroUnitModel model = (HeroUnitModel)attackable;

                int attribute = 0;
                switch (heroAttr)
                {
                    case DamageType.PHYSICAL:
                        attribute = model.character.physicDamage;
                        break;
                    case DamageType.MAGIC:
                        attribute = model.character.magicDamage;
                        break;
                    default:
                        break;
                }
                // The result is truncated toward zero: extraHP 100, magic 400 and ratio 0.5 give
                // 300. Any other DamageType adds no attribute.
                int extraCount = (int)(extraHP + attribute * ratio);
                ExtraHP extraHPDamage = null;
                // interruptCallback is read when the shield invokes this action, not when the
                // shield is built, so a callback assigned later is still used.
                Action interruptAction = delegate()
                {
                    if (interruptCallback != null)
                    {
                        interruptCallback();
                    }
                };
                if (defence)
                {
                    extraHPDamage = new ExtraHP(DamageLayer.LATERRESP_LAYER, extraCount, interruptAction, damageToAbsorb);
                }
                else
                {
                    extraHPDamage = new ExtraHP(DamageLayer.FIRST_LAYER, extraCount, interruptAction, damageToAbsorb);
                }
                model.character.AddDamageProcessor(extraHPDamage);
            }
        }
    }
}
