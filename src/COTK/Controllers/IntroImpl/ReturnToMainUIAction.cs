/*
 * Pops windows through the main UI manager with string.Empty, null and true, then reports itself
 * finished right away.
 */
using OBRONEX.IntroSystem;
using CYMEZO.UIData;

namespace COTK.Controllers.IntroImpl
{
    public class ReturnToMainUIAction : IAction
    {
        public ReturnToMainUIAction()
        {
            
        }

        public void act()
        {
            MainUIManager.getInstence().popWindows(string.Empty, null, true);
            model.GameManager.getInstance().introductionManager.OnActionFinished(this);

        }
    }
}
