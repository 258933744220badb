/*
 * Pulses a target renderer between full brightness and a darker shade while active, and restores
 * its original material on teardown. The constructor saves the shared material and darkens an
 * instance copy. onEffect reassigns that copy every frame and, at most about 30 times a second,
 * sets its _Color.
 */
using utils;
using model;
using UnityEngine;



namespace efx{
	public class DarknessEffect : IGameEfx
	{
		private Transform target;
		private Material mat;
		private Material shaderMat;
	
		private bool effect = true;
	
		private float lastTime;
		
		public DarknessEffect (Transform oneffect)
		{
			target = oneffect;
			effect = true;
			
			mat = target.renderer.sharedMaterial;
			
			RenderUtils.renderDrarkness(target.renderer.material);
			shaderMat = target.renderer.material;
			
			lastTime = Time.time;
		}
	
		public Transform getTarget ()
		{
				return target;
		}

		public override void  onEffect ()
		{			
			if (target != null) {
				target.renderer.material = shaderMat;
			}
			
			
			if (Time.time - lastTime > 1.0f / 30) {
				lastTime = Time.time;
				if (effect) {
				
					// PingPong over 0.6 gives a rate from 0 to 0.6, so each color channel swings
					// between 1 and 0.4.
					float rate = Mathf.PingPong (Time.time, 0.6f);
					if (target != null) {
							shaderMat.SetVector ("_Color", new Vector4(1-rate,1-rate,1-rate, 1));
					} else {
							GameManager.getInstance ().getEfxManager ().removeEfx (this);
					}
				}
			}
		}

		override public void  onDestoryed ()
		{
				
			if (target != null) {
				effect = false;
				target.renderer.sharedMaterial = mat;
		        target.renderer.material = mat;
				RenderUtils.renderReset(target.renderer.material);
			}				
		}
}}
