/*
 * On its first act, calls the main menu's nickname click handler with null and reports finished at
 * once; later calls do nothing because acting stays true.
 */
using CYMEZO.UIData;
using OBRONEX.IntroSystem;

namespace COTK.IntroImpl
{
    public class NickNameAction : IAction
    {
        bool acting = false;
        public NickNameAction()
        { 
        }
        public void act()
        {
            if (!acting)
            {
                acting = true;
                UIDataManager.getInstance().getMainMenu().OnNickNameClick(null);
                model.GameManager.getInstance().introductionManager.OnActionFinished(this);
            }
        }
    }
}
