/*
 * Matches when GamerHelper.checkLevelUpRewardCanGet returns a positive value; the step number and
 * UI event are ignored.
 */
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HasLevelRewardCondition : ICondition
    {
        public HasLevelRewardCondition()
        {

        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            if (GamerHelper.checkLevelUpRewardCanGet() > 0)
            {
                return true;
            }
            return false;
        }

        public void onConditionOver() { }
        #endregion
    }
}
