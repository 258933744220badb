/*
 * Resolves hero chain buffs and their display text. Heroes are matched by name rather than ID, so
 * hero records sharing a name count as one hero. GetTriggeredChain keeps buffs whose heroes all
 * appear in a team, GetChainInTeam narrows them to one hero, and the rest classify a buff and fill
 * its localized title or description.
 */
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;
using System.Linq;
using COTK.Models;

namespace COTK.Helpers
{
	public static class ChainHelper
	{
		/// <summary>
		/// An unknown hero ID gives false.
		/// </summary>
		public static bool IsHeroInBuff(this BuffSource buff, int heroID)
		{
			var hero = SourceCache<HeroSource>.GetSource (heroID);
			if (hero != null) {
				return HeroIDToName(buff.HeroList).Contains (hero.Name);
			}
			return false;
		}

		/// <summary>
		/// Returns the team's triggered buffs that also name this hero; an unknown hero gives an
		/// empty list.
		/// </summary>
		public static List<BuffSource> GetChainInTeam(this HeroUnitModel heroModel, List<HeroUnitModel> team)
		{
			var matchedChainSrc = GetTriggeredChain (team.Select(u=>u.character.ID).ToList());
			
			var heroSrc = SourceCache<HeroSource>.GetSource (heroModel.getID ());
			if (heroSrc != null) {
				var selfChainSrcList = matchedChainSrc.FindAll(u=> HeroIDToName(u.HeroList).Contains(heroSrc.Name));
				return selfChainSrcList;
			}
			return new List<BuffSource>();
		}

		/// <summary>
		/// Any buff naming a same-named hero counts, whether or not the rest of its heroes are
		/// present.
		/// </summary>
		public static List<BuffSource> GetChain (int heroID)
		{
			var heroSrc = SourceCache<HeroSource>.GetSourceList ().FirstOrDefault (u => u.HeroID == heroID);
			var matchedIDs = SourceCache<HeroSource>.GetSourceList ()
				.ToList ().FindAll (u => u.Name == heroSrc.Name)
					.Select (u => u.HeroID)
					.ToList ();
			var buffSources = SourceCache<BuffSource>.GetSourceList ().ToList ()
						.FindAll (u =>u.HeroList.Intersect(matchedIDs).Count () > 0);
			return buffSources;
		}

		/// <summary>
		/// Names come back in source-list order; unknown IDs are dropped and a null list gives an
		/// empty list.
		/// </summary>
		public static List<string> HeroIDToName(List<int> heroIDs)
		{
			List<string> names = new List<string> ();
			if (heroIDs != null) {
				names = SourceCache<HeroSource>.GetSourceList ().ToList ()
						.FindAll (u => heroIDs.Contains (u.HeroID))
						.Select (u => u.Name).ToList ();
			}
			return names;
		}

		public static List<BuffSource> GetTriggeredChain (List<int> heroes)
		{
			List<BuffSource> buffSources = new List<BuffSource> ();
			if (heroes != null) {
				var heroNames = HeroIDToName (heroes);
				// A buff triggers when the distinct names of its heroes found in the team number
				// as many as its hero IDs; e.g. two IDs whose names are both in the team gives 2
				// == 2.
				buffSources = SourceCache<BuffSource>.GetSourceList ().ToList ()
						.FindAll (u =>HeroIDToName(u.HeroList).Intersect(heroNames).Count() == u.HeroList.Count);
				return buffSources;
			}
			return buffSources;
		}
		/// 0- 技能连携；1- 属性增益； 2- 复合型
		public static int GetChainType(BuffSource source)
		{
			int type = 2;
			// Skill link percent wins over skill level; a buff with neither positive falls through
			// to composite type 2.
			if (source.SkillLinkPercent > 0) {
				return 0;
			} else if (source.SkillLevel > 0){
				return 1;
			}
			return type;
		}
		// "属性增益"
		public static string GetChainPropNameString(BuffSource source)
		{
			string chainString = string.Empty;
			int chainType = GetChainType (source);
			if (chainType == 0) {
				chainString =	LanguageCache.Get("combo-1-title");
			} else if (chainType == 1) {
				chainString =	LanguageCache.Get("combo-2-title");
			} else 
			{
				chainString =	LanguageCache.Get("combo-3-title");
			}
			return chainString;
		}
		// 技能连携增益:{0}%基础伤害加成;属性增益:{0}技能等级提升
		public static string GetChainString(BuffSource source)
		{
			string chainString = string.Empty;
			int chainType = GetChainType (source);
			if (chainType == 0) {
				chainString =	LanguageCache.Get("combo-1-content");
			} else if (chainType == 1) {
				chainString =	LanguageCache.Get("combo-2-content");
			} else {
				chainString = LanguageCache.Get ("combo-3-content");
			}

			if (chainType == 0) {
				// SkillLinkPercent is divided by 100, e.g. 1500 shows as 15%.
				chainString = string.Format (chainString, source.SkillLinkPercent / 100.0f + "%");
			} else if (chainType == 1) {
				chainString = string.Format (chainString, source.SkillLevel);
			} else {
				string chainAttrs = string.Empty;
				// Each attribute becomes one line, shown as a percentage when PercentageValue is
				// non-zero or the type is percent-valued, green with a plus if positive and red
				// otherwise.
				foreach (var val in source.AttributeList) {
					chainAttrs += LanguageCache.Get(val.Type.ToString());
					string postfix = string.Empty;
					string prefix = " ";
					float attrValue = val.Value;
					if (val.PercentageValue != 0) {
						postfix = "%";
						attrValue = (float)val.PercentageValue;
					}else if(ItemHelper.isEquipPropPecentValue(val.Type))
					{
						postfix = "%";
					}
					if (attrValue > 0) {
						prefix = " +";
						chainAttrs += "[00ff00]" + prefix + attrValue + postfix + "[-]\n"; 
					} else {
						chainAttrs += "[ff0000]" + prefix + attrValue + postfix + "[-]\n";
					}
				}
				chainString = string.Format (chainString, chainAttrs);
			}
			return chainString;
		}
	}
}
