/*
 * Base for effects that attach a per-hero processor on effectOn and detach it on effectEnd,
 * keeping each unit and its processor as a pair in addedAmp. Subclasses supply creation and
 * removal. Targets that are not HeroUnitModel are ignored both ways.
 */
using COTK.Factory;
using COTK.Models;
using model.hero;
using model.skill;
using System.Collections.Generic;
using UnityEngine;

namespace model.skill.skillImpl
{
    public abstract class RecycleableEffect<T> : IEffect
    {
        protected LinkedList<Pair<T>> addedAmp;

        protected abstract T CreateAndAddProcessor(HeroUnitModel attackable);

        protected abstract void RemoveProcessor(HeroUnitModel attackable, T processor);

        public RecycleableEffect(HeroUnitModel heroModel) : base(heroModel)
        {
            addedAmp = new LinkedList<Pair<T>>();
        }

        public override void effectOn(IBattleUnit attackable)
        {
            // Each call adds a new pair, so applying the effect twice to one hero records two
            // processors.
            if (attackable is HeroUnitModel)
            {
                var hero = (HeroUnitModel)attackable;
                var processor = CreateAndAddProcessor(hero);
                Pair<T> pair = new Pair<T>();
                pair.unit = attackable;
                pair.processor = processor;
                addedAmp.AddLast(pair);
            }
        }

        public override void effectEnd(IBattleUnit attackable, bool triggerNext = true)
        {
            // The base effectEnd runs before the processor is removed.
            base.effectEnd(attackable, triggerNext);

            if (attackable is HeroUnitModel)
            {
                var hero = (HeroUnitModel)attackable;
                var iter = addedAmp.First;
                LinkedListNode<Pair<T>> iterNext = null;
                // The next node is saved before removal. Only the first pair for this unit is
                // removed and its processor passed to RemoveProcessor, so repeated applications
                // are undone one per effectEnd, oldest first.
                for (; iter != null; iter = iterNext)
                {
                    iterNext = iter.Next;
                    if (iter.Value.unit == attackable)
                    {
                        addedAmp.Remove(iter);
                        RemoveProcessor(hero, iter.Value.processor);
                        break;
                    }
                }
            }
        }




        protected class Pair<U>
        {
            public IBattleUnit unit;
            public U processor;
        }
        


    }

}
