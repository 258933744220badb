/*
 * Matches only on the open-formation UI event.
 */
using System.Collections.Generic;
using System.Linq;
using OBRONEX.IntroSystem;
using DrasaNia.Framework;
using CYMEZO.Game;
using utils;
using COTK.Game;
using COTK.IntroImpl;

namespace COTK.Controllers.IntroImpl
{
    public class FormationCondition : ICondition
    {
        private int _formationCount;

        public FormationCondition(int formationCount)
        {
            _formationCount = formationCount;
        }

        public bool match(int step, string UIID)
        {
            if (UIID == IntroductionConstants.ON_OPENFORMATION)
            {
                // Counts formation definitions whose RequireLevel is at most the player's level;
                // the step matches when that count reaches the configured value. Example: the
                // value is 3 and the player is level 10, with formations requiring 1, 5 and 12.
                // Only 2 are unlocked, so there is no match.
                List<FormationSource> FormationSource_list = SourceCache<FormationSource>.GetSourceList().ToList();
                List<FormationSource> FormationList = FormationSource_list.FindAll(u => u.RequireLevel <= LocalCache.Gamer.Level);
                if (FormationList != null && FormationList.Count >= _formationCount)
                    return true;
            }
            return false;
        }

        public void onConditionOver() { }
    }
}
