/*
 * Sets the global ShowNoneFormation flag from the integer parameter, where any nonzero value means
 * true, then reports itself finished.
 */
using CYMEZO.UIData;
using OBRONEX.IntroSystem;

namespace COTK.Controllers.IntroImpl
{
    public class NoneFormationAction :IAction
    {
        private int showNoneFormation;

        public NoneFormationAction(int showNoneFormation)
        {
            this.showNoneFormation = showNoneFormation;
        }

        public void act()
        {
            COTK.Game.VarHolder.ShowNoneFormation = showNoneFormation != 0;
            model.GameManager.getInstance().introductionManager.OnActionFinished(this);

        }
    }
}
