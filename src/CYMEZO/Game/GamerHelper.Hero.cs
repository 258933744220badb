/*
 * Extension helpers that find a gamer's heroes and formation members, work out hero experience and
 * attribute values, resolve skills, and keep hero wiki entries. An attribute value adds three
 * layers: the mob's curve or table value plus a fixed rank bonus, the rank-equipment attributes
 * summed over every rank up to the hero's own, and each equipped item's attribute. The
 * rank-equipment sums are cached per hero and rank in a static table shared by all callers. Skill
 * lookups prefer an entry in the hero's own skill list over the mob's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class HeroHelper
    {
        /// <summary>
        /// Keyed by "heroID_rank". It lives for the whole process and is shared by all heroes of
        /// the same source.
        /// </summary>
        static Dictionary<string, List<AttributeValue>> _equipAttributeTable = new Dictionary<string, List<AttributeValue>>();

        #region Method - Get Hero

            public static Hero GetHero(this Gamer gamer, Guid heroID)
            {
                return gamer.PvEData.HeroList.Find(h => h.UniqueID == heroID);
            }

            public static List<Hero> GetHeroList(this Gamer gamer, List<Guid> heroIDList)
            {
                // Results come in the gamer's hero-list order, not in the order of heroIDList.
                return gamer.PvEData.HeroList.FindAll(h => heroIDList.Has(id => id == h.UniqueID));
            }

            public static List<Hero> GetHeroList(this Gamer gamer, int group)
            {
                // An unknown group gives a null formation group, which the overload below turns
                // into an empty list.
                var formationGroup = gamer.PvEData.FormationGroupList.Find(fg => fg.Group == group);
                return GetHeroList(gamer, formationGroup);
            }

            public static List<Hero> GetHeroList(this Gamer gamer, FormationGroup formationGroup)
            {
                // Keeps formation order. A formation entry with no matching hero turns into a null
                // element, so callers get one element per formation slot.
                return formationGroup == null ? new List<Hero>() : formationGroup.HeroList.Select(fh => gamer.PvEData.HeroList.Find(h => h.UniqueID == fh.HeroUniqueID)).ToList();
            }

            public static int GetFormationSlot(int lineIndex, int column)
            {
                return lineIndex * GlobalVar.MaxFormationColumn + column;
            }

        #endregion

        #region Method - Hero Status (Exp / Attribute etc.)

            public static int GetExp(this Hero hero, int level)
            {
                var calculation = Calculation.Instance();
                var curve = hero.Data.ExpCurve;
                // The hero's own max level is passed along with the curve.
                return calculation.GetLevelExp(level, ExpType.Curve, curve, hero.MaxLevel);
            }

            public static int GetBaseAttributeValue(this Hero hero, AttributeType type)
            {
                // Heroes without a hero source fall back to the mob given by TempMobID.
                var mob = hero.Data == null ? SourceCache<MobSource>.GetSource(hero.TempMobID) : hero.Mob;
                if (mob != null)
                {
                    int rankFixedValue = 0;
                    switch (type)
                    {
                        // HP and the two attack types come straight from the mob's level curves,
                        // so they skip the table lookup and rank bonus below.
                        case AttributeType.MaxHitPoint: return mob.HPCurve.GetCurveValue(hero.Level, mob.MaxLevel);
                        case AttributeType.PhysicalAttack: return mob.PhysicalDamageCurve.GetCurveValue(hero.Level, mob.MaxLevel);
                        case AttributeType.SpellAttack: return mob.SpellDamageCurve.GetCurveValue(hero.Level, mob.MaxLevel);
                        case AttributeType.PhysicalDefense:
                        case AttributeType.SpellDefense:
                            // A rank 3 hero gets (3 - 1) * 5 = 10 extra defense. A rank 1 hero
                            // gets none.
                            rankFixedValue = (hero.Rank - 1) * 5;
                            break;

                        case AttributeType.HitChance:
                        case AttributeType.DodgeChance:
                        case AttributeType.CriticalChance:
                            // A rank 3 hero gets 2 extra points of chance.
                            rankFixedValue = hero.Rank - 1;
                            break;
                    }
                    return mob.AttributeTable.GetValue(type).Value + rankFixedValue;
                }
                return 0;
            }

            /// <summary>
            /// Value of one attribute in a rank attribute list; 0 when the list has none of it.
            /// </summary>
            public static int GetHeroRankAttribute(List<AttributeValue> attributeList, AttributeType type)
            {
                return attributeList.GetValue(type).Value;
            }

            public static int GetAttributeValue(this Hero hero, AttributeType type)
            {
                // Rank-equipment attributes are looked up one rank below the hero's rank, so a
                // rank 1 hero asks for rank 0 and gets nothing from it.
                var rankAttribute = GetRankAttributeList(hero.Data, hero.Rank - 1).GetValue(type); 
                var baseValue = hero.GetBaseAttributeValue(type) + rankAttribute.Value;
                var equipValue = 0;
                // Every equipped item adds its table value for this attribute type.
                foreach (var equip in hero.EquipList) { equipValue += equip.Data.AttributeTable.GetValue(type).Value; }
                return baseValue + equipValue;
            }

            /// <summary>
            /// Sums the attributes of all rank equipment from rank 1 up to the given rank by
            /// recursing downward. For example, rank 2 combines the rank 2 entries with the result
            /// for rank 1. Each non-zero rank result is cached, and a cache hit returns the cached
            /// list itself, so callers must not modify it.
            /// </summary>
            private static List<AttributeValue> GetRankAttributeList(HeroSource hero, int rank)
            {
                var list = new List<AttributeValue>();
                if (hero != null)
                {
                    var key = string.Format("{0}_{1}", hero.HeroID, rank);
                    if (_equipAttributeTable.ContainsKey(key))
                    {
                        return _equipAttributeTable[key];
                    }
                    else
                    {
                        // Rank 0 or below ends the recursion with a new empty list that is not
                        // cached.
                        if (rank <= 0) return new List<AttributeValue>();

                        var reList = hero.RankEquipList.FindAll(re => re.Rank == rank);
                        foreach (var re in reList)
                        {
                            if (re.Data != null)
                                list.Combine(re.Data.AttributeTable);
                        }

                        list.Combine(GetRankAttributeList(hero, rank - 1));
                        _equipAttributeTable.Renew(key, list);
                    }
                }
                return list;
            }

            public static List<MobSkill> GetSkillList(this Hero hero)
            {
                var list = hero.Mob.SkillList;
                // One entry per mob skill, replaced by the hero's own entry with the same skill ID
                // when it has one.
                return list.Select(s => hero.GetSkill(s.SkillID)).ToList();
            }

            public static MobSkill GetSkill(this Hero hero, int skillID)
            {
                // A hero-specific entry takes priority. Otherwise the mob's entry is used, and
                // null is returned when neither has the ID.
                var skill = hero.SkillList.Find(s => s.SkillID == skillID);
                if (skill != null)
                {
                    return skill;
                }
                else
                {
                    var mobSkill = hero.Mob.SkillList.Find(s => s.SkillID == skillID);
                    if (mobSkill != null)
                        return mobSkill;
                }
                return null;
            }

        #endregion

        #region Method - Hero Wiki

            public static void RenewWiki(this List<HeroWiki> wikiList, int heroID, WikiStatus status)
            {
                wikiList.RenewWiki(new List<int> { heroID }, status);
            }

            /// <summary>
            /// Adds a wiki entry for each unknown hero ID and sets the status on every listed ID. A
            /// repeated ID just sets the same status again.
            /// </summary>
            public static void RenewWiki(this List<HeroWiki> wikiList, List<int> heroIDList, WikiStatus status)
            {
                foreach (var heroID in heroIDList)
                {
                    var hero = wikiList.Find(w => w.HeroID == heroID);
                    if (hero == null)
                    {
                        hero = new HeroWiki { HeroID = heroID };
                        wikiList.Add(hero);
                    }
                    hero.Status = status;
                }
            }

        #endregion

        public static List<HeroDisplaySimple> ToSimpleList(this List<Hero> heroList)
        {
            var list = new List<HeroDisplaySimple>();
            foreach (var hero in heroList)
            {
                // Null entries, such as missing heroes from a formation lookup, are left out of
                // the result.
                if (hero == null) continue;
                list.Add(new HeroDisplaySimple
                             {
                                 HeroID = hero.HeroID,
                                 Level = hero.Level,
                                 Rank = hero.Rank
                             });
            }
            return list;
        }
    }
}
