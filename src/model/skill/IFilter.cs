/*
 * Caches target lists per battle turn. filter runs doFilter at most once per turn, and while
 * locked it keeps returning the last result whatever the turn.
 */
using System.Collections.Generic;

namespace model.skill
{
	public abstract class IFilter
	{
		protected int turn;

		protected LinkedList<IBattleUnit> lastResult;

		protected bool filterLocked;

		protected abstract LinkedList<IBattleUnit> doFilter();

		public abstract void showRange();

		public abstract void hideRange();

		public LinkedList<IBattleUnit> filter()
		{
			// A null lastResult can come back here; the IEffect callers skip null.
			if (this.turn == GameManager.getInstance().battleManager.getTurn() || this.filterLocked)
			{
				return this.lastResult;
			}
			this.turn = GameManager.getInstance().battleManager.getTurn();
			this.lastResult = this.doFilter();
			return this.lastResult;
		}

		public void LockLastResult()
		{
			this.filterLocked = true;
		}

		public void UnlockLastResult()
		{
			this.filterLocked = false;
		}
	}
}
