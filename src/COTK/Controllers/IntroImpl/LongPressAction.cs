/*
 * Focus action that waits for a long press instead of a click: on its first act it locates the
 * target and registers a press handler whose callback reports the action finished.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using UnityUI = UnityEngine.UI;
namespace COTK.Controllers.IntroImpl
{
    public class LongPressAction : FocusAction
    {


        public LongPressAction(TransformLocator focusPath, IntroductionManager introMgr)
            : base(focusPath, introMgr, true)
        {


            this.focusPath = focusPath;
            this.introMgr = introMgr;


        }

        public override void act()
        {
            if (focusPath != null && !acted)
            {
                acted = true;
                // acted is already set, so if the locator finds nothing, no handler is registered
                // and later calls do not retry.
                Transform focus_button = focusPath.locateTransform();
                if (focus_button != null)
                {

                    UIGuideManager.INSTANCE.SetButtonOnPress(focus_button
                        , () =>
                        {
                            introMgr.OnActionFinished(this);
                        }, 1f, 0f);


                }
            }

        }

    }
}
