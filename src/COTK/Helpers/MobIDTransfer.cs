/*
 * Maps a mob ID to a hero ID through the first hero source record with that mob ID, from a battle
 * hero info or directly.
 */
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK.Helpers
{
	public static class MobIDTransfer
	{
		public static int GetHeroID (this BattleHeroInfo heroInfo)
		{
			return	SourceCache<HeroSource>.GetSourceList ().ToList ()
					.FirstOrDefault(h => h.MobID == heroInfo.MobID).HeroID;
		}

		public static int MobID2HeroID (int mobID) {
			return SourceCache<HeroSource>.GetSourceList().ToList()
				.FirstOrDefault(h => h.MobID == mobID).HeroID;
		}
	}
}
