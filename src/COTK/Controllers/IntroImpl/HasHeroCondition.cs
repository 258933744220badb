/*
 * Matches when at least one owned hero's data name equals the configured name; the step number and
 * UI event are not used.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HasHeroCondition : ICondition
    {
        private string _heroName;

        public HasHeroCondition(string heroName)
        {
            _heroName = heroName;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            // The == comparison is ordinal and case-sensitive, so the name must match exactly.
            List<model.hero.HeroContainer> matchList = LocalCache.Gamer.HeroList.FindAll(h => h.Hero.Data.Name == _heroName);
            if (matchList.Count > 0)
            {
                return true;
            }
            return false;
        }

        public void onConditionOver() { }

        #endregion
    }
}
