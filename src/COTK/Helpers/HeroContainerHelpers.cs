/*
 * Checks a hero's upgrade options from its current rank's equipment requirements, its level and
 * the player's inventory.
 */
using System.Collections.Generic;
using model.hero;
using CYMEZO.Game;
using utils;

namespace COTK.Helpers
{
	public static class HeroContainerHelpers
	{
		/// <summary>
		/// True as soon as some required rank item is unequipped but the player owns it and meets
		/// its required level.
		/// </summary>
		public static bool HasEquipment(this HeroContainer hero){
			List<RankEquip> list = hero.Hero.Data.RankEquipList.FindAll((RankEquip u) => u.Rank == hero.Hero.Rank);
			using (List<RankEquip>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RankEquip rankEquip = enumerator.Current;
					List<Item> equipList = hero.Hero.EquipList;
					Item item = equipList.Find((Item u) => u.ItemID == rankEquip.ItemID);
					if (item == null)
					{
						Item item2 = ItemHelper.getItem(LocalCache.Gamer, rankEquip.ItemID);
						if (item2 != null && LocalCache.Gamer.Level >= item2.Data.RequireLevel)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Needs evolution materials and a level cap: NormalMaxLevel when it is non-zero, otherwise
		/// MaxLevel; e.g. cap 60 and level 60 qualifies.
		/// </summary>
		public static bool CanEvolve(this HeroContainer hero){
			return Calculator.checkHeroEvoMaterial (hero) && ((hero.Hero.Data.NormalMaxLevel != 0 && hero.Hero.Level >= hero.Hero.Data.NormalMaxLevel) || (hero.Hero.Data.NormalMaxLevel == 0 && hero.Hero.Level >= hero.Hero.MaxLevel));
		}

		/// <summary>
		/// Compares counts only, not which items are equipped.
		/// </summary>
		public static bool CanPromote(this HeroContainer hero){
			List<RankEquip> list = hero.Hero.Data.RankEquipList.FindAll((RankEquip u) => u.Rank == hero.Hero.Rank);
			if (list.Count > 0 && hero.Hero.EquipList.Count >= list.Count)
			{
				return true;
			}
			return false;
		}
	}
}
