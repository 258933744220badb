/*
 * Action with no effect: the first act reports it finished so the step can move on, and later
 * calls do nothing.
 */
using OBRONEX.IntroSystem;

namespace COTK.IntroImpl
{
    public class PassThroughAction : IAction
    {
        bool acting = false;
        public PassThroughAction()
        { 
        }
        public void act()
        {
            if (!acting)
            {
                acting = true;
                model.GameManager.getInstance().introductionManager.OnActionFinished(this);
            }
        }
    }
}
