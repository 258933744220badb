/*
 * Matches when at least one owned hero returns true from CanPromote and the player level is at
 * least requiredLevel.
 */
using System;
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;
using model.hero;
using COTK.Helpers;

namespace COTK.Controllers.IntroImpl
{
    public class HeroCanPromoteCondition : ICondition
    {
        private string sceneID;
        private int requiredLevel;

        public HeroCanPromoteCondition(string sceneID, int requiredLevel)
        {
            this.sceneID = sceneID;
            this.requiredLevel = requiredLevel;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            if (LocalCache.Gamer.HeroList.FindAll(h => h.CanPromote()).Count > 0 && LocalCache.Gamer.Level >= requiredLevel)
            {
                // A null or empty sceneID accepts every UI event; otherwise only an exactly equal
                // event passes. Example: "rankable" does not match "onPromote".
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
