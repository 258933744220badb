/*
 * Gives a hero target a DamageReduction processor built from a flat amount, a rate and the damage
 * types it covers. It records each unit-processor pair so effectEnd can remove the right instance.
 * Non-hero targets get no processor.
 */
using System.Collections.Generic;
using COTK.Models;
using OBRONEX.BattleModel;
using UnityEngine;

namespace model.skill.skillImpl
{
    public class DamageReductionEffect : IEffect
    {
        private class AmpPair
        {
            public IBattleUnit unit;
            public IDamageProcessor processor;
        }

        protected int _damageReduction;
        protected float _reductionRate;
        /// <summary>
        /// Holds one entry per application, in order, so the same unit can appear several times.
        /// </summary>
        private LinkedList<AmpPair> addedAmp;
        private DamageType[] _reducedDamageTypes;

        public DamageReductionEffect(int damageReduction, float reductionRate, HeroUnitModel heroModel,DamageType[] reducedDamageTypes = null) : base(heroModel)
        {
            this._reductionRate = reductionRate;
            this._damageReduction = damageReduction;
            this.addedAmp = new LinkedList<AmpPair>();
            if (reducedDamageTypes == null)
            {
                // A null type list becomes an empty array, so the processor never receives null.
                reducedDamageTypes = new DamageType[0];
            }
            this._reducedDamageTypes = reducedDamageTypes;
        }

        public override void effectOn(IBattleUnit attackable)
        {
            if (attackable is HeroUnitModel)
            {
                HeroUnitModel hero = (HeroUnitModel)attackable;
                DamageReduction damageReduction = new DamageReduction(DamageLayer.ORDINARY_LAYER, _damageReduction, _reductionRate,_reducedDamageTypes);
                hero.character.AddDamageProcessor(damageReduction);

                AmpPair pair = new AmpPair();
                pair.unit = attackable;
                pair.processor = damageReduction;

                addedAmp.AddLast(pair);
            }

        }

        public override void effectEnd(IBattleUnit attackable, bool triggerNext = true)
        {
            if (attackable is HeroUnitModel)
            {
                HeroUnitModel hero = (HeroUnitModel)attackable;

                // Removes only the first pair for this unit on each call, so a unit that received
                // the effect twice needs two effectEnd calls to lose both processors. Next is read
                // before removal because a removed LinkedList node no longer links into the list.
                LinkedListNode<AmpPair> node = addedAmp.First;
                LinkedListNode<AmpPair> remove = null;

                while (node != null)
                {
                    remove = node.Next;
                    if (node.Value.unit == attackable)
                    {
                        addedAmp.Remove(node);
                        hero.character.RemoveDamageProcessor(node.Value.processor);
                        break;
                    }
                    node = remove;
                }
            }
            // The base end runs after the processor is detached, and it also runs for non-hero
            // units.
            base.effectEnd(attackable, triggerNext);
        }
    }
}
