/*
 * Static lookups over cached legend tables. One lists the legends whose required hero, or any form
 * along that hero's evolve chain, is in the local gamer's HeroWikiList. The others list a legend's
 * campaigns and build one item per distinct ItemID in a legend's display drops. Nothing here keeps
 * state between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;

namespace COTK.Utils
{
	public static class LegendHelper
	{
		public static List<int> GetLegendEntrance()
		{
			var list = SourceCache<LegendSource>.GetSourceList();
			// A set is used so that each legend is added only once. The returned list follows the
			// set's enumeration order.
			var ids = new HashSet<int>();
			foreach (var e in list)
			{
				var cnt = e.RequireHeroID;
				var source = SourceCache<HeroSource>.GetSource(cnt);
				var gamer = LocalCache.Gamer;
				var result = gamer.HeroWikiList.Has(h => h.HeroID == cnt);
				if (result)
				{
					ids.Add(e.LegendID);
				}
				else
				{
					// The required hero itself was checked above. This loop follows EvolveID links
					// until one is zero or below, and stops at the first evolved form the player
					// has.
					while (source.EvolveID > 0)
					{
						source = SourceCache<HeroSource>.GetSource(source.EvolveID);
						var r = gamer.HeroWikiList.Has(h => h.HeroID == source.HeroID);
						if (r)
						{
							ids.Add(e.LegendID);
							break;
						}
					}
				}
			}
			return new List<int>(ids);
		}

		public static List<LegendCampaignSource> GetLegendCampaigns(LegendSource source, int legendID)
		{
			var campaigns = new List<LegendCampaignSource>(SourceCache<LegendCampaignSource>.GetSourceList());
            var r = campaigns.FindAll(u => u.LegendID == legendID);
			return r;
		}

		public static List<Item> GetLegendCampaignsDropItems(LegendSource source, int legendID)
		{
            var items = new List<Item>();
            var dropitems = source.DisplayDropList;
            foreach (var displayitem in dropitems)
            {
                var drop = displayitem;
                // This linear search keeps only the first entry for each ItemID, so repeated drops
                // collapse into a single item with count 1.
                var have = items.Find(it => it.ItemID == drop.ItemID);
                if (have == null)
                {
                    var item = ItemHelper.createItem(drop.ItemID, 1);
                    items.Add(item);
                }
            }
            return items;
		}
	}
}
