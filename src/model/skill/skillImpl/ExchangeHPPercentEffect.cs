/*
 * Swaps health fractions between the effect's owner and a target, with a floor on what the target
 * receives. With the owner at 200/1000, the target at 900/1000 and a floor of 0.3, the owner ends
 * at 900 and the target at 300.
 */
using UnityEngine;
using COTK.Models;
using COTK.Helpers;

namespace model.skill.skillImpl
{
    public class ExchangeHPPercentEffect: IEffect
    {
        private float _percent;
        public ExchangeHPPercentEffect (float percent, HeroUnitModel unitModel) : base(unitModel) {
            _percent = percent;
        }

        public override void effectOn (IBattleUnit attackable)
        {
            // Read before the owner's HP is set, so it is the owner's fraction from before the
            // swap.
            float percentA = (float)(heroOwner.getHP()) / (float)(heroOwner.getTotalHP());
            float percentB = (float)(attackable.getHP()) / (float)(attackable.getTotalHP());
            heroOwner.setHP((int)(heroOwner.getTotalHP() * percentB));
            percentA = Mathf.Max(percentA, _percent);
            attackable.setHP((int)(attackable.getTotalHP() * percentA));
        }
    }
}
