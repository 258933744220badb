/*
 * Attaches a LeechListener with the given rate to each hero it is applied to. It keeps a list of
 * unit and listener pairs so effectEnd can detach the right one. Each effectOn adds a new
 * listener, and each effectEnd removes only the oldest pair for that unit, so two applications to
 * one hero need two ends.
 */
using System.Collections.Generic;
using OBRONEX.BattleModel;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class LeechEffect: IEffect
    {
        LinkedList<Pair> addedAmp;
        float leechRate;
        public LeechEffect (float rate, HeroUnitModel heroModel) : base(heroModel)
        {
            this.leechRate = rate;
            addedAmp = new LinkedList<Pair>();
        }
        public override void effectOn (IBattleUnit attackable)
        {
            if (attackable is HeroUnitModel)
            {
                HeroUnitModel heroModel = (HeroUnitModel)(attackable);
                LeechListener leech = new LeechListener(DamageLayer.LATERRESP_LAYER, leechRate);
                heroModel.character.AddDamageProcessor(leech);
                Pair pair = new Pair();
                pair.unit = attackable;
                pair.processor = leech;
                addedAmp.AddLast(pair);
            }
        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {
            // The base end runs before the listener is detached.
            base.effectEnd(attackable, triggerNext);
            if (attackable is HeroUnitModel)
            {
                HeroUnitModel heroModel = (HeroUnitModel)(attackable);
                LinkedListNode<Pair> node = addedAmp.First;
                LinkedListNode<Pair> nextNode = null;
                while (node != null)
                {
                    // Next is read before the node is removed so the walk stays valid; the loop
                    // stops after the first match anyway.
                    nextNode = node.Next;
                    if (node.Value.unit == attackable)
                    {
                        addedAmp.Remove(node);
                        heroModel.character.RemoveDamageProcessor(node.Value.processor);
                        break;
                    }
                    node = nextNode;
                }
            }
        }
        class Pair
        {
            public IBattleUnit unit;
            public LeechListener processor;
        }
    }
}
