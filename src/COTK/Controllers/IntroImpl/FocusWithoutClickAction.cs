/*
 * Focus variant that highlights the target whenever it is found, without checking whether it is
 * shown, and with other highlight flags. If the target is not found, it neither highlights nor
 * cancels the step.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;

namespace COTK.Controllers.IntroImpl
{
	public class FocusWithoutClickAction:FocusAction
	{
		public FocusWithoutClickAction(TransformLocator focusPath,IntroductionManager introMgr)
			:base(focusPath,introMgr)
		{}

		public override void act()
		{
			if (focusPath != null) {
				if(!acted){
					acted = true;
					
					Transform transform = focusPath.locateTransform();

					if (transform != null) {
						UIGuideManager.INSTANCE.SetClickButtonHighlight(transform,  
							delegate {
								introMgr.OnActionFinished(this);
							}, 1f, true, false, true);
					}
				}
			}
		}
	}
}
