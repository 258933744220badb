/*
 * Matches when at least one owned hero returns true from HasEquipment and the player level is at
 * least requiredLevel.
 */
using System;

using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;

using COTK.Game;
using COTK.Helpers;

using model;
using model.hero;

namespace COTK.Controllers.IntroImpl
{
    public class HeroCanEquiptCondition : ICondition
    {

        private string sceneID;
        private int requiredLevel;

        public HeroCanEquiptCondition(string sceneID, int requiredLevel)
        {
            this.sceneID = sceneID;
            this.requiredLevel = requiredLevel;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            if (LocalCache.Gamer.HeroList.FindAll(u => u.HasEquipment()).Count > 0 && LocalCache.Gamer.Level >= requiredLevel)
            {
                // A null or empty sceneID matches any UI event; otherwise it must equal the event
                // exactly. Example: with sceneID "forwardEquipt" and a "mainScene" event, there is
                // no match.
                if (string.IsNullOrEmpty(sceneID) || sceneID.Equals(UIID))
                {
                    return true;
                }
            }
            return false;
        }

        public void onConditionOver() { }

        #endregion
    }
}
