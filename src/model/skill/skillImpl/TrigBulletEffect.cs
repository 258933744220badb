/*
 * Fires a bullet from the owner at a target, with damage made of a fixed base plus a scaled hero
 * stat. The effect ends on the target only when that bullet's damage lands unreduced and a
 * hit-rate roll succeeds.
 */
using UnityEngine;
using COTK.Models;
using COTK.Factory;
using COTK.Helpers;
using model.hero;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class TrigBulletEffect : IEffect
    {
        //子弹ID
        protected int triggerBullet;
        protected Damage baseDamage;
        protected HeroUnitModel heroModel;
        protected float skillDmgScale;
        protected DamageType heroDmgType;
        protected float _hitRate;

        public TrigBulletEffect(int bulletID, float skillCoef, HeroUnitModel heroModel, 
                DamageType heroDamageType = DamageType.PHYSICAL, int skillBaseDamage = 100, 
                DamageType baseDmgType = DamageType.PHYSICAL,float hitRate = 1) : base(heroModel)
        {
            this.triggerBullet = bulletID;
            this.heroModel = heroModel;
            this.skillDmgScale = skillCoef;
            this.heroDmgType = heroDamageType;
            this.baseDamage =new Damage(baseDmgType, skillBaseDamage);
            // The bullet is cached at construction so it is ready before the first effectOn.
            LineBattleBulletFactory.CacheBullet(bulletID);
            _hitRate = hitRate;
        }

        public override void effectOn(IBattleUnit attackable)
        {
            if (heroModel.isActive() && attackable.isActive())
            {
                // Base 100, physicDamage 250 and coefficient 0.8 give 100 + 200 = 300. A
                // heroDmgType other than MAGIC or PHYSICAL adds nothing to the base.
                int damage = baseDamage.damageValue;
                if (heroDmgType == DamageType.MAGIC) {
                    damage += Mathf.RoundToInt(heroModel.character.magicDamage * skillDmgScale);
                }
                else if (heroDmgType == DamageType.PHYSICAL) {
                    damage += Mathf.RoundToInt(heroModel.character.physicDamage * skillDmgScale);
                }
                var direction = attackable.getPosition() - heroModel.getPosition();
                direction.y = 0;
                var type = (int)baseDamage.damageType;
                // The bullet carries baseDamage's type, not heroDmgType, and reports back through
                // OnDealDamage, so effectEnd waits for the hit instead of happening here.
                LineBattleBulletFactory.createBullet(triggerBullet, damage, 
                    heroModel.GetKeyPosition(), attackable, heroModel, 
                    heroModel.getGameSide(), false, 1f, 1f, baseDamage.damageType, OnDealDamage, false, false);
            }
        }

        private void OnDealDamage(IBattleUnit target, Damage dmg)
        {
            // Immune, dodged or reduced hits never end the effect.
            if (dmg.Immuned || dmg.Dodged || dmg.IsDamageReduced)
            {
                return;
            }

            var rand = GameManager.getInstance().battleManager.battleEnvironment.RandNextDouble();
            // With the default hit rate of 1, every roll of at most 1 passes; a rate of 0.3 passes
            // only rolls of 0.3 or less.
            if (rand <= _hitRate)
            {
                base.effectEnd(target, true);
            }
        }
    }
}
