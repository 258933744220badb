/*
 * Jumps the introduction to a target step by setting the manager's mainStep, committing that step
 * and then reporting itself finished, all on the same manager.
 */
using OBRONEX.IntroSystem;

namespace COTK.Controllers.IntroImpl
{
    public class SkipIntroAction : IAction
    {

        private int stepTo;


        public SkipIntroAction(int stepTo)
        {
            this.stepTo = stepTo;
        }

        public void act()
        {


            model.GameManager.getInstance().introductionManager.mainStep = stepTo;
            model.GameManager.getInstance().introductionManager.CommitCurrentStep(stepTo);

            model.GameManager.getInstance().introductionManager.OnActionFinished(this);
        }


    }
}
