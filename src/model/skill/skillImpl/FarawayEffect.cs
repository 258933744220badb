/*
 * Holds a weight level, a range and an owning hero for a skill effect; applying and ending it both
 * leave the target unit untouched.
 */
using UnityEngine;
using model.hero;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class FarawayEffect : IEffect
    {
        protected int heavyLevel;
        protected HeroUnitModel owner;
        protected int range;

        public FarawayEffect (int heavyLevel, int range, HeroUnitModel owner)
            : base (owner)
        {
            this.heavyLevel = heavyLevel;
            this.owner = owner;
            this.range = range;
        }

        public override void effectOn (IBattleUnit attackable)
        {

        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {

        }
    }
}
