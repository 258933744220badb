/*
 * Given an original and a current set of battle units, chooses which units an effect is added to
 * and which it is removed from.
 */
using System.Collections.Generic;

namespace model.skill
{
	public interface IEffectStrategy
	{
		IEnumerable<IBattleUnit> filterAddEffect (IEnumerable<IBattleUnit> orgEffected,IEnumerable<IBattleUnit> currentEffected);
		IEnumerable<IBattleUnit> filterRemoveEffect(IEnumerable<IBattleUnit> orgEffected,IEnumerable<IBattleUnit> currentEffected);
	}
}
