/*
 * Tutorial step that plays a sequence of guide dialogs. It reports itself finished only when the
 * dialog playback calls back.
 */
using OBRONEX.IntroSystem;
using System.Collections.Generic;
using COTK.Models;

namespace COTK.IntroImpl
{
    public class DialogAction : IAction
    {
        List<DialogTask> dialogTasks;
        IntroductionManager introManager;
        public DialogAction(List<DialogTask> dialogTasks, IntroductionManager introMgr)
        {
            this.dialogTasks = dialogTasks;
            this.introManager = introMgr;
        }

        public void act()
        {
            // Finishing is deferred to the callback, so the tutorial does not move on until the
            // dialogs end.
            UIGuideManager.INSTANCE.PlayDialog(dialogTasks, () => { introManager.OnActionFinished(this); });
        }
    }
}
