/*
 * Passes the hero list through unchanged when at least count heroes carry a name from namePool,
 * otherwise returns a new empty list.
 */
using System;
using System.Collections.Generic;
using CYMEZO.Game;

namespace COTK.Models.HeroCondition
{
    public class HeroNameCondition : HeroCondition
    {
        public string[] namePool;
        public int count;

        public HeroNameCondition(string[] namePool, int count)
        {
            this.namePool = namePool;
            this.count = count;
        }

        public List<CYMEZO.Game.Hero> FilterMatched(List<CYMEZO.Game.Hero> heroes)
        {
            int matchCount = 0;
            foreach (String name in namePool)
            {
                // Each name adds its own matches, so a name listed twice in namePool counts its
                // heroes twice. Example: count 2, pool {"A", "B"} and heroes A and C give 1, so
                // the check fails.
                matchCount += heroes.FindAll(u => u.Data!=null &&u.Data.Name == name).Count;
            }
            if (matchCount >= count)
            {
                return heroes;
            }
            else
            {
                return new List<CYMEZO.Game.Hero>();
            }
        }

        public string GetDescription()
        {
            return "HeroNameCondition";
        }

    }
}
