/*
 * Matches once the player owns at least the threshold number of heroes; the UI event is not used.
 */
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HeroCountCondition : ICondition
    {
        private int heroCountThreshold;
        public HeroCountCondition(int threshold)
        {
            heroCountThreshold = threshold;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            // A threshold of zero or less matches even with an empty hero list.
            if (LocalCache.Gamer.HeroList.Count >= heroCountThreshold)
            {
                return true;
            }
            return false;
        }

        public void onConditionOver() { }

        #endregion
    }
}
