/*
 * Focus action that does not force a click: on its first act it locates the target and, only if
 * that target exists and is shown, asks the guide manager to highlight it, with a click callback
 * that reports the action finished.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
namespace COTK.Controllers.IntroImpl
{
    public class NoneForceFocusAction : IAction
    {
        protected TransformLocator focusPath;
        protected IntroductionManager introMgr;
        protected bool acted = false;

        public NoneForceFocusAction(TransformLocator focusPath, IntroductionManager introMgr)
        {
            this.focusPath = focusPath;
            this.introMgr = introMgr;
        }

        public virtual void act()
        {
            if (focusPath != null && !acted)
            {
                acted = true;
                Transform focus_button = focusPath.locateTransform();
                // When the target is missing or hidden nothing is registered, and since acted is
                // already true, later calls will not retry.
                if (focus_button != null && NGUItools.isGameObjectShow(focus_button.gameObject))
                {
                    UIGuideManager.INSTANCE.SetClickButtonHighlight(focus_button
                        , () =>
                        {
                            introMgr.OnActionFinished(this);
                        }, 1f, false, true, true); 

                }
            }

        }

    }
}
