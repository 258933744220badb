/*
 * Highlights a target found through a GuideTransformLocator once. The step finishes when the
 * highlighted target is clicked. If the target is missing or hidden, the current step is
 * cancelled.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class DynamicFocusAction : IAction
    {
        protected GuideTransformLocator focusPath;
        protected IntroductionManager introMgr;

        /// <summary>
        /// Makes act effective once only; later calls do nothing, even if the first call ended in a
        /// cancel.
        /// </summary>
        protected bool acted = false;
        protected bool _needShield;

        public DynamicFocusAction(GuideTransformLocator focusPath, IntroductionManager introMgr, bool needShield = true)
        {
            this.focusPath = focusPath;
            this.introMgr = introMgr;
            this._needShield = this._needShield;
        }

        public virtual void act()
        {
            if (focusPath != null)
            {
                if (!acted)
                {
                    acted = true;

                    Transform transform = focusPath.LocateTarget();

                    if (transform != null && transform.gameObject.isGameObjectShow())
                    {
                        // The finish callback goes to the introMgr given to the constructor, while
                        // the cancel below goes to GameManager's introduction manager.
                        UIGuideManager.INSTANCE.SetClickButtonHighlight(transform, delegate { introMgr.OnActionFinished(this); }, 1f, false, true, false);
                    }
                    else
                    {
                        GameManager.getInstance().introductionManager.CancelCurrentStep();
                    }
                }
            }
        }
    }
}
