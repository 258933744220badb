/*
 * Action that, on its first act with a locator, shows the guide manager's black mask around the
 * located transform and reports itself finished at once, without waiting for input.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using UnityUI = UnityEngine.UI;

namespace COTK.Controllers.IntroImpl
{
    public class MaskFocusAction : IAction
    {
        protected TransformLocator focusPath;
        protected IntroductionManager introMgr;
        protected bool acted = false;

        /// <summary>
        /// The factory sets this when the first HILIGHT_FOCUS parameter is 1.
        /// </summary>
        protected bool isCircle = false;

        public MaskFocusAction(TransformLocator focusPath, IntroductionManager introMgr, bool isCircle)
        {
            this.focusPath = focusPath;
            this.introMgr = introMgr;
            this.isCircle = isCircle;
        }

        public virtual void act()
        {
            if (focusPath != null && !acted)
            {
                acted = true;
                Transform focus_button = focusPath.locateTransform();
                UIGuideManager.INSTANCE.ShowBlackMask(focus_button, isCircle, null);
                introMgr.OnActionFinished(this);
            }
        }
    }
}
