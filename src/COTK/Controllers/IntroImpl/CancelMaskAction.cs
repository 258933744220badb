/*
 * Tutorial step that removes the guide's black mask and then reports itself finished right away.
 */
using OBRONEX.IntroSystem;
using UnityEngine;







using DrasaNia;




using COTK;
using COTK.Models;
using COTK.Helpers;
using OBRONEX.BundleManager;
using model;
using model.skill;
using DrasaNia.Framework;











using CYMEZO.UIData;
using CYMEZO.Game;
namespace COTK.Controllers.IntroImpl
{
    public class CancelMaskAction : IAction
    {
        public CancelMaskAction()
        {
        }

        public void act()
        {
            // The mask is hidden before finishing, so the next step starts with the screen
            // unmasked.
            UIGuideManager.INSTANCE.HideBlackMask();
            GameManager.getInstance().introductionManager.OnActionFinished(this);
           
        }
    }
}
