/*
 * Matches when the player's mail list holds at least one entry, whatever the step or UI event.
 */
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HasNewMailCondition : ICondition
    {
        public HasNewMailCondition()
        {

        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            return LocalCache.Gamer.MailList.Count > 0;
        }

        public void onConditionOver() { }

        #endregion
    }
}
