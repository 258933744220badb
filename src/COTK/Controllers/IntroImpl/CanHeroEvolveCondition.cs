/*
 * Tutorial trigger that holds while the player owns a hero with the given name that can currently
 * evolve.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using model.hero;
using UnityEngine;
using COTK.Helpers;
using CYMEZO.UIData;
using model;
namespace COTK.Controllers.IntroImpl
{
    public class CanHeroEvolveCondition : ICondition
    {
        string _heroName;
        public CanHeroEvolveCondition(string heroName)
        {
            _heroName = heroName;
        }

        /// <summary>
        /// step and UIID are ignored; the result depends only on the cached hero list.
        /// </summary>
        public bool match(int step, string UIID)
        {
            // Matches by the hero data's Name, so every owned copy of that hero is considered.
            List<HeroContainer> heroContainers = LocalCache.Gamer.HeroList.FindAll(u => { return u.Hero.Data.Name == _heroName; });
            if (heroContainers != null)
            {
                List<HeroContainer> container = heroContainers.FindAll(u => HeroContainerHelpers.CanEvolve(u));
                if (container != null)
                {
                    return container.Count > 0;
                }
            }
            return false;
        }

        public void onConditionOver()
        {
        }
    }
}
