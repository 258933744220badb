/*
 * Tracks which registered previous effects have entered. Each one gets enter and exit callbacks
 * that add it to or remove it from a set, and the set's size is compared against the
 * previous-effect count.
 */
using System;
using System.Collections.Generic;

namespace model.skill{
	public class EffectJunction
	{
		private List<IEffect> preEfx = new List<IEffect>();

		private List<IEffect> nxtEfx = new List<IEffect>();

		HashSet<IEffect> triggeredEfx = new HashSet<IEffect>();

		public EffectJunction ()
		{
		}


		public void AddPreviosEffect(IEffect efct)
		{
			preEfx.Add(efct);
			efct.AddOnEnter(OnEnterEffect);
			efct.AddOnExit(OnExitEffect);
		}

		public void AddNextEffect(IEffect efct)
		{
			nxtEfx.Add(efct);
		}

		public void OnExitEffect(IEffect effect)
		{
			triggeredEfx.Remove(effect);
		}

		/// <summary>
		/// Entering twice without an exit clears the set, so counting starts over from this effect.
		/// </summary>
		public void OnEnterEffect(IEffect effect) 
		{
			if (triggeredEfx.Contains(effect))
			{
				triggeredEfx.Clear();
			}
			triggeredEfx.Add(effect);
			if (triggeredEfx.Count == preEfx.Count)
			{
			}
		}
	}
}
