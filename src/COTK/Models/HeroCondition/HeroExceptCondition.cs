/*
 * Rejects the whole hero list, returning a new empty list, as soon as any hero's name equals an
 * entry of nameToExcept; otherwise it returns the input list itself.
 */
using System.Collections.Generic;
using CYMEZO.Game;

namespace COTK.Models.HeroCondition
{
    public class HeroExceptCondition : HeroCondition
    {
        private string[] nameToExcept;

        public HeroExceptCondition(string[] nameToExcept)
        {
            this.nameToExcept = nameToExcept;
        }

        public List<CYMEZO.Game.Hero> FilterMatched(List<CYMEZO.Game.Hero> heroes)
        {
            // An empty nameToExcept lets every list through.
            foreach (var name in nameToExcept)
            {
                // A hero whose Data is null is skipped here, as in the name filter in
                // HeroNameCondition.
                if (heroes.FindAll(u => u.Data != null && u.Data.Name == name).Count > 0)
                {
                    return new List<CYMEZO.Game.Hero>();
                }
            }
            return heroes;
        }

        public string GetDescription()
        {
            return "HeroExceptCondition";
        }

    }

}
