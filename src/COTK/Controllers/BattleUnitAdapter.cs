/*
 * Abstract mapping from battle unit states to animation states: fetch one, fetch all, or rescale.
 */
using animation;
using UnityEngine;
using model;

namespace COTK.Controllers
{
	public abstract class BattleUnitAdapter
	{
		#region abstract members

		public abstract void SetStateScale (BattleUnitState state, float scale);
		public abstract animation.BaseAnimationState[] getStates (BattleUnitState state);
		public abstract animation.BaseAnimationState getState (BattleUnitState state);

		#endregion
	}
}
