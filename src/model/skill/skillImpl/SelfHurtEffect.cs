/*
 * Deals fixed damage to a target and fixed direct self-damage to the owner. When oncePerturn is
 * set, the self-damage happens at most once per battle turn.
 */
using COTK.Models;
using UnityEngine;
using OBRONEX.BattleModel;
namespace model.skill.skillImpl
{
    public class SelfHurtEffect : IEffect
    {
        private int selfHurt;
        private int damage;
        private bool oncePerturn;
        private HeroUnitModel owner;
        private int lastEffectTurn;
        private DamageType type;

        public SelfHurtEffect(HeroUnitModel owner, int selfHurt, int damage, bool oncePerturn=true, DamageType type = DamageType.PHYSICAL)
            : base(owner)
        {
            this.selfHurt = selfHurt;
            this.damage = damage;
            this.oncePerturn = oncePerturn;
            this.owner = owner;
            // Starting at -1 means the first call never matches a turn numbered zero or above.
            this.lastEffectTurn = -1;
            this.type = type;
        }
        public override void effectOn(IBattleUnit attackable)
        {
            bool shouldSelfHurt = true;
            if (oncePerturn && GameManager.getInstance().battleManager.getTurn() == lastEffectTurn){
                shouldSelfHurt = false;
            }
            // The turn is recorded on every call, including calls that skipped the self-damage.
            lastEffectTurn = GameManager.getInstance().battleManager.getTurn();

            if (shouldSelfHurt && owner!=null){
                // Self-damage is DIRECT with no source, and it lands before the target is hit.
                Damage dmg = new Damage(DamageType.DIRECT, selfHurt);
                owner.onDamage(dmg, null);
            }

            if (attackable!=null)
            {
                Damage dmg = new Damage(type, damage);
                attackable.onDamage(dmg, owner);
            } 
        }

        /// <summary>
        /// Left empty, so the base effectEnd is not run for this effect.
        /// </summary>
        public override void effectEnd(IBattleUnit attackable, bool triggerNext)
        {

        }

    }
    
}
