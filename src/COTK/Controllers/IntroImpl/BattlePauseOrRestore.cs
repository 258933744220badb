/*
 * Pauses or resumes the running battle environment as a tutorial step, choosing which by the flag
 * given at construction.
 */
using OBRONEX.IntroSystem;
using UnityEngine;
using model;




namespace COTK.Controllers.IntroImpl
{
    public class BattlePauseOrRestore : IAction
    {
        private bool _pause;
        public BattlePauseOrRestore(bool pause)
        {
            _pause = pause;
        }

        public void act()
        {
            // Both the battle manager and its battle environment must be present; otherwise
            // nothing happens and the step is not reported as finished.
            if (GameManager.getInstance().battleManager != null && GameManager.getInstance().battleManager.battleEnvironment)
            {
                if (_pause)
                {
                    GameManager.getInstance().battleManager.battleEnvironment.Pause();
                }
                else
                {
                    GameManager.getInstance().battleManager.battleEnvironment.Restore();
                }

                // The action is reported finished only inside this branch, after the pause or
                // resume.
                GameManager.getInstance().introductionManager.OnActionFinished(this);
            }
        }
    }
}
