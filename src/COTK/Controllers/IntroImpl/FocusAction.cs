/*
 * Highlights a target found through a TransformLocator once. The step finishes when the target is
 * clicked, and is cancelled when the target is missing or hidden. The needShield setting is passed
 * as the last highlight flag.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;

namespace COTK.Controllers.IntroImpl
{
	public class FocusAction:IAction
	{
		protected TransformLocator focusPath;
		protected IntroductionManager introMgr;

		/// <summary>
		/// Shared with subclasses so that their act overrides keep the same run-once rule.
		/// </summary>
		protected bool acted = false;
        protected bool _needShield = true;

		public FocusAction(TransformLocator focusPath,IntroductionManager introMgr, bool needShield = true)
		{
			this.focusPath = focusPath;
			this.introMgr = introMgr;
            this._needShield = needShield;
		}

		public virtual void act()
		{
			if (focusPath != null) 
			{
				if (!acted) 
				{
					acted = true;

                    Transform transform = focusPath.locateTransform();
                     
					// isGameObjectShow is checked in addition to null, so a target that exists but
					// is not shown cancels the step instead of highlighting it.
					if (transform != null && transform.gameObject.isGameObjectShow()) {
                        UIGuideManager.INSTANCE.SetClickButtonHighlight(transform, 
							delegate {
								introMgr.OnActionFinished(this);
							},
                            1f, 
                            false, 
                            false, 
                            this._needShield);
					} else {
						GameManager.getInstance().introductionManager.CancelCurrentStep();
					}
				}
			}
		}
	}
}
