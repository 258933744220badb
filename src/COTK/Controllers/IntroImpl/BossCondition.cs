/*
 * Tutorial trigger that fires on entering the last scene of a given battle the first time it is
 * played.
 */
using OBRONEX.IntroSystem;
using model;
using UnityEngine;
using COTK.IntroImpl;

namespace COTK.Controllers.IntroImpl
{
   public class BossCondition : ICondition
    {
        private int battleID;
        public BossCondition(int battleID)
        {
            this.battleID = battleID;
        }
        /// <summary>
        /// step is ignored. Every condition must hold: battle data, history and manager exist; the
        /// current scene is the last map (for example, 3 maps and CurrentScene 2); UIID is
        /// ON_SCENE_ENTER; the battle ID matches; and TotalTimes is at most 1.
        /// </summary>
        public bool match(int step, string UIID)
        {
            if (LocalCache.battleData != null && LocalCache.battleData.history != null && GameManager.getInstance().battleManager != null && LocalCache.battleData.battleMaps.Length == GameManager.getInstance().battleManager.CurrentScene + 1 && UIID == IntroductionConstants.ON_SCENE_ENTER && LocalCache.battleData.battleID == battleID && LocalCache.battleData.history.TotalTimes <= 1)
            {
                return true;
            }

            return false;
        }

        public void onConditionOver()
        {
        }
    }

   
}
