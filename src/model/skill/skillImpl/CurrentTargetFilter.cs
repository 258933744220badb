/*
 * Yields the owner's current attacking target as a one-element list when it exists and has HP
 * above 0, otherwise an empty list, and keeps the list as the latest result.
 */
using System.Collections.Generic;
using COTK.Models;

namespace model.skill.skillImpl
{
	public class CurrentTargetFilter : ShowTargetFilter
	{
		HeroUnitModel owner;

		public CurrentTargetFilter (HeroUnitModel model) :base(true)
		{
			this.owner = model;
		}

		protected override LinkedList<IBattleUnit> doFilter ()
		{
			latestResult.Clear ();
			LinkedList<IBattleUnit> res = new LinkedList<IBattleUnit> ();
			//除去受伤者死亡的情况
			if (owner.getAttackingTarget () != null && owner.getAttackingTarget().getHP() > 0) {
				res.AddLast (owner.getAttackingTarget ());
			}
			latestResult = res;
			return res;
		}
	}
}
