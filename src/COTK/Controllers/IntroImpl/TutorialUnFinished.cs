/*
 * An intro-system condition that matches only while the introduction manager reports the main step
 * unfinished; it ignores the step and UI id, and its end hook does nothing.
 */
using OBRONEX.IntroSystem;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class TutorialUnFinished : ICondition
    {
        #region ICondition Members

        public TutorialUnFinished()
        {
        }

        public bool match(int step, string UIID)
        {
            return GameManager.getInstance().introductionManager.IsMainStepFinished() == false;
        }

        public void onConditionOver()
        {
        }

        #endregion
    }
}
