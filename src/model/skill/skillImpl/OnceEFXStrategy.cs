/*
 * Applies an effect only to units newly in the current set, and removes it from units that dropped
 * out, so a unit in both sets is never reapplied. With earlier {A,B} and current {B,C}, it adds C
 * and removes A.
 */
using System.Collections.Generic;
using model;

namespace model.skill.skillImpl
{
    public class OnceEFXStrategy: IEffectStrategy
    {
        public OnceEFXStrategy ()
        {

        }
        #region implemented abstract members of IEffectStrategy
        public IEnumerable<IBattleUnit> filterAddEffect (IEnumerable<IBattleUnit> orgEffected, IEnumerable<IBattleUnit> currentEffected)
        {
            HashSet<IBattleUnit> results = new HashSet<IBattleUnit> (currentEffected);
            results.ExceptWith (orgEffected);
            return results;
        }

        public IEnumerable<IBattleUnit> filterRemoveEffect (IEnumerable<IBattleUnit> orgEffected, IEnumerable<IBattleUnit> currentEffected)
        {
            HashSet<IBattleUnit> results = new HashSet<IBattleUnit> (orgEffected);
            results.ExceptWith (currentEffected);
            return results;
        }

        #endregion
    }
}
