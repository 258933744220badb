/*
 * Pathfinding matcher that accepts only hero units of the opposite side whose line is collinear
 * with the owner's line.
 */
using model;
using COTK.Models;

namespace model.matchers 
{
    public class EnemyHeroMatcher:pathfinder.IMatcher
    {
        private IBattleUnit owner;
        public EnemyHeroMatcher(IBattleUnit owner)
        {
            this.owner = owner;
        }
        public bool matches(IBattleUnit attackable)
        {
            return attackable is HeroUnitModel &&
                   attackable.getGameSide() != owner.getGameSide() &&
                   COTK.Helpers.BattleLineHelper.IsCollinear(attackable.line, owner.line);
        }
    }

}
