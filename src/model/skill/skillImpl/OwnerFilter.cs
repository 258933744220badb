/*
 * Target filter whose result is always the single hero given at construction, whatever side is
 * passed in. The list is also stored as latestResult.
 */
using System.Collections.Generic;
using COTK.Models;
namespace model.skill.skillImpl
{
    public class OwnerFilter : ShowTargetFilter
    {
        HeroUnitModel heroModel;
        GameSide filterSide;

        public OwnerFilter (GameSide side, HeroUnitModel hero) : base(false)
        {
            this.heroModel = hero;
            this.filterSide = side;
        }
        #region implemented abstract members of ShowTargetFilter
        protected override LinkedList<IBattleUnit> doFilter ()
        {
            latestResult.Clear ();
            LinkedList<IBattleUnit> result = new LinkedList<IBattleUnit> ();
            result.AddLast (this.heroModel);
            this.latestResult = result;
            return result;
        }
        #endregion
    }
}
