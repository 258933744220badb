/*
 * Holds the given transform, asks the effect manager to remove this effect on any onEffect call
 * after that transform is gone, and destroys its rangeEfx object when the effect is destroyed.
 */
using UnityEngine;

namespace efx
{
	public class rangeEffect : IGameEfx {
		protected const float DEFAULT_PANEL_WIDTH = 0.1f;
		protected const float refSize = 1.4f;
		private Transform target;
		private GameObject rangeEfx;
		private bool effect = true;
		public rangeEffect(Transform oneffect, float range, float minrange)
		{
			this.target = oneffect;
		}
		
		public Transform getTarget()
		{
			return target;
		}
		
		public override void onEffect()
		{
	        if (target == null) {
				model.GameManager.getInstance().getEfxManager().removeEfx(this);
	        }
		}
	
		
		
		public override void onDestoryed()
		{
				Object.Destroy(rangeEfx);
		}
	}
}
