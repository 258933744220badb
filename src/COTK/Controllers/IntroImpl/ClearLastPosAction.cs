/*
 * Tutorial step that resets the UI data's last position to null and then reports itself finished.
 */
using OBRONEX.IntroSystem;
using UnityEngine;
using CYMEZO.UIData;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class ClearLastPosAction : IAction
    {
        public ClearLastPosAction()
        {
        }

        public void act()
        {
            UIDataManager.getInstance().setLastPos(null);
            GameManager.getInstance().introductionManager.OnActionFinished(this);
        }
    }
}
