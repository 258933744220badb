/*
 * Removes itself through the effect manager on any onEffect call after its target is gone, and
 * destroys its selEfx object when destroyed; setColor tints the material only while a target
 * exists.
 */
using UnityEngine;


namespace efx
{
	public class moveEffect : IGameEfx {
		protected readonly float DEFAULT_PANEL_WIDTH = 0.1f;
		private Transform target;
		private GameObject selEfx;
		private Material mat;
	
		public moveEffect(Transform oneffect, int width, int[] pos)
		{
		}
	
		public Transform getTarget()
		{
			return target;
		}
		
		public void setColor(Color c)
		{
			if(target == null)return;
			mat.color = c;
		}
	
		public override void onEffect()
		{
	        if (target == null) {
				model.GameManager.getInstance().getEfxManager().removeEfx(this);
	        }
		}
	
		
		
		public override void onDestoryed()
		{
				Object.Destroy(selEfx);
		}
	}
}
