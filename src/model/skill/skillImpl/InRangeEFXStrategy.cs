/*
 * For units to apply to, returns every currently covered unit, including ones already affected.
 * For units to remove, returns those in the earlier set but not in the current one: with earlier
 * {A,B} and current {B,C}, it adds B and C and removes A.
 */
using System.Collections.Generic;
using System.Collections;
using model;

namespace model.skill.skillImpl
{
    public class InRangeEFXStrategy: IEffectStrategy
    {
        public InRangeEFXStrategy ()
        {

        }
        #region implemented abstract members of IEffectStrategy
        public IEnumerable<IBattleUnit> filterAddEffect (IEnumerable<IBattleUnit> orgEffected, IEnumerable<IBattleUnit> currentEffected)
        {
            return currentEffected;
        }

        public IEnumerable<IBattleUnit> filterRemoveEffect (IEnumerable<IBattleUnit> orgEffected, IEnumerable<IBattleUnit> currentEffected)
        {
            HashSet<IBattleUnit> results = new HashSet<IBattleUnit>();
            results.UnionWith(orgEffected);
            results.ExceptWith(currentEffected);
            return results;
        }

        #endregion
    }
}
