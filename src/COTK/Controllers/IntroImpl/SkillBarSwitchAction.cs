/*
 * Sets the battle skill bar's bright visibility (parameter 1 in the XML gives true) and reports
 * finished; the battle manager and its skill bar must exist.
 */
using OBRONEX.IntroSystem;
using CYMEZO.UIData;

namespace COTK.Controllers.IntroImpl
{
    public class SkillBarSwitchAction : IAction
    {
        private bool _visible = false;

        public SkillBarSwitchAction(bool visible)
        {
            _visible = visible;
        }

        public void act()
        {
            model.GameManager.getInstance().battleManager.skillBar.SetBrightVisible(_visible);
            model.GameManager.getInstance().introductionManager.OnActionFinished(this);
        }


    }
}
