/*
 * Applies one skill to each target, chosen at random from a fixed set of effect wrappers built
 * from the skill ids at the owner's skill level.
 */
using UnityEngine;
using COTK.Models;
using COTK.Factory;


namespace model.skill.skillImpl
{
    public class RandomEffect : IEffect
    {
        private int[] skillIDs;
        EffectsWrapper[] effectWrappers = null;

        public RandomEffect(HeroUnitModel owner, int[] skillIDs, int skillLevel) : base(owner)
        {
            this.skillIDs = skillIDs;
            effectWrappers = new EffectsWrapper[skillIDs.Length];
            for (int i = 0; i < skillIDs.Length; ++i)
            {
                effectWrappers[i] = new EffectsWrapper(skillIDs[i], skillLevel, owner, false, true, true);
            }
        }
        public override void effectOn(IBattleUnit attackable)
        {
            //random...
            var overallRand = GameManager.getInstance().battleManager.battleEnvironment.RandNextDouble() * effectWrappers.Length;
            // A battle random of 0.7 with three wrappers gives 2.1, which truncates to index 2.
            // The modulo folds a product equal to the length back to 0, and an empty id array
            // makes it throw.
            var whtich = (int)(overallRand/1);
            whtich %= effectWrappers.Length;
            effectWrappers[whtich].effectOn(attackable);
        }
    }
}
