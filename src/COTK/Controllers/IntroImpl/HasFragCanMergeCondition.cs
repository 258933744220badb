/*
 * Matches when some owned hero fragment is enough to forge its hero. For each owned fragment item
 * tied to a hero, it looks up the non-fragment item source with the same hero ID. It then checks
 * that source's forge reagent list for an entry asking for this fragment in a quantity the player
 * already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;
using model.hero;
using utils;

namespace COTK.Controllers.IntroImpl
{
    public class HasFragCanMergeCondition : ICondition
    {

        public HasFragCanMergeCondition()
        {
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            List<Item> frags = LocalCache.Gamer.ItemList.FindAll(h => h.Data.Type == ItemType.HeroFragment);
            List<ItemSource> items = SourceCache<ItemSource>.GetSourceList().ToList().FindAll(h => h.Type == ItemType.HeroFragment).ToList();
            foreach (var item2 in frags)
            {
                Item item = item2;
                // Fragment items with a HeroID of zero or less are skipped.
                if (item.Data.HeroID > 0)
                {
                    HeroContainer heroContainer = HeroUtils.convertToHeroContainer(item.Data.HeroID, 0);
                    heroContainer.FragmentCount = item.Number;

					// The full item source list is rebuilt for every fragment checked.
					List<ItemSource> itemSourceList = SourceCache<ItemSource>.GetSourceList().ToList();

					ItemSource _item = 
						itemSourceList.Find(it=>it.HeroID == item.Data.HeroID && it.Type != ItemType.HeroFragment);
                    if (_item != null && _item.ForgeReagentList != null)
                    {
                        Reagent reagent = _item.ForgeReagentList.Find(it => it.ItemID == item.Data.ItemID);
                        // Example: a reagent needing 30 of this fragment matches when 30 or more
                        // are owned, and not when 29 are. The first fragment that qualifies ends
                        // the search.
                        if (reagent != null && item.Number >= reagent.Number)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void onConditionOver() { }

        #endregion
    
        }
}
