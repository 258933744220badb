/*
 * Extension and static helpers over the local player's hero roster and formation groups, plus
 * lookups into the static source tables and UI routing to campaigns where heroes or fragments
 * drop. Formation methods first find a FormationGroup by its Group number in
 * gamer.FormationGroupList, then map its FormationHero entries back to HeroContainer objects in
 * gamer.HeroList by matching UniqueID, so the two lists stay linked only through that ID. Sorting
 * writes HeroPower and SellPrice onto every container before comparing, because some sort keys
 * read those cached fields. Redirection records whose IDs are split on '|' and '-' are turned into
 * display strings or into new Redirection targets handed to RedirectionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model;
using model.hero;
using DrasaNia.Framework;
using CYMEZO.Game;
using utils;
using ui;
using COTK.Controllers.Helpers;


public static class HeroHelper {
    /// <summary>
    /// Orders containers by an int key; on equal keys, equal levels fall back to HeroID, and
    /// otherwise star level decides unless the star levels are equal, in which case level decides.
    /// Example: same key, A at level 10 and star 3, B at level 12 and star 3, so stars tie and A
    /// sorts before B, or after it when descending.
    /// </summary>
    private class HeroContainerComp : IComparer<HeroContainer> {
        /// <summary>
        /// Key selector; it may be called twice per side in one comparison, so it should be cheap
        /// and return the same value each time.
        /// </summary>
        private Func<HeroContainer, int> filter;
        /// <summary>
        /// When set, the whole result is negated, tie-breaks included, so descending also reverses
        /// the level, star and HeroID order.
        /// </summary>
        private bool descending;

        public HeroContainerComp(Func<HeroContainer, int> func, bool descending = false) {
            filter = func;
            this.descending = descending;
        }

        public int Compare(HeroContainer x, HeroContainer y) {
            int ret = 0;
            if (filter(x).CompareTo(filter(y)) == 0) {
                if (x.Hero.Level.CompareTo(y.Hero.Level) == 0) {
                    ret = x.Hero.Data.HeroID.CompareTo(y.Hero.Data.HeroID);

                } else if (x.Hero.Data.StarLevel.CompareTo(y.Hero.Data.StarLevel) == 0) {
                    ret = x.Hero.Level.CompareTo(y.Hero.Level);
                } else {
                    ret = x.Hero.Data.StarLevel.CompareTo(y.Hero.Data.StarLevel);
                }

            } else {
                ret = filter(x).CompareTo(filter(y));
            }
            if (descending) {
                return -ret;
            }
            return ret;
        }
    }

    /// <summary>
    /// Shared predicate that picks the formation entry flagged as leader.
    /// </summary>
    private static Predicate<FormationHero> IsLeader =
        delegate(FormationHero h) { return h.IsLeader; };

    /// <summary>
    /// The Mob's MaxLevel takes precedence; without a Mob the hero's static NormalMaxLevel is the
    /// limit.
    /// </summary>
    public static int GetRealMaxLevel(Hero hero) {
        if (hero != null && hero.Mob != null) {
            return hero.Mob.MaxLevel;
        } else {
            return hero.Data.NormalMaxLevel;
        }
    }

    /// <summary>
    /// How many heroes a formation may hold, derived only from the player's level through
    /// Calculation.
    /// </summary>
    public static int GetFormationCapacity(this LocalGamer gamer) {
        return Calculation.Instance().GetFormationHeroMaxNumber(gamer.Level);
    }

    /// <summary>
    /// Price grows linearly with level: a Price of 50 at level 10 sells for 500.
    /// </summary>
    public static int GetSellPrice(this Hero hero) {
        return hero.Data.Price * hero.Level;
    }

    /// <summary>
    /// When the group is missing or has no leader entry, a placeholder built by
    /// convertToHeroContainer(1, 0, 0, null) is returned; when a leader entry exists but no owned
    /// hero has its UniqueID, List.Find yields null instead.
    /// </summary>
    public static HeroContainer GetHeroListLeader(this LocalGamer gamer, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
            delegate(FormationGroup fg) {
                return fg.Group == group;
            }
        );
        if (formationGroup != null) {
            List<FormationHero> heroList = formationGroup.HeroList;
            FormationHero f = heroList.Find(IsLeader);

            if (f != null) {
                return gamer.HeroList.Find(
                    delegate(HeroContainer h) {
                        return h.Hero.UniqueID == f.HeroUniqueID;
                    }
                );
            }
        }
        return HeroUtils.convertToHeroContainer(1, 0, 0, null);
    }

    /// <summary>
    /// Result follows the order of the group's formation entries, one element per entry; an entry
    /// whose UniqueID matches no owned hero becomes a null element, and a missing group gives an
    /// empty list.
    /// </summary>
    public static List<HeroContainer> GetHeroList(this LocalGamer gamer, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
          delegate(FormationGroup fg) {
              return fg.Group == group;
          }
        );

        return formationGroup != null ?
            formationGroup.HeroList.Select(
                delegate(FormationHero fh) {
                    return gamer.HeroList.Find(
                        delegate(HeroContainer h) {
                            return h.Hero.UniqueID == fh.HeroUniqueID;
                        }
                    );
                }
            ).ToList() :
            new List<HeroContainer>();
    }

    /// <summary>
    /// Keeps heroes that appear in no formation group at all; with an empty group list TrueForAll
    /// is true, so every hero counts as resting.
    /// </summary>
    public static List<HeroContainer> GetRestHeroList(this LocalGamer gamer) {
        return gamer.HeroList.FindAll(
            delegate(HeroContainer h) {
                return gamer.FormationGroupList.TrueForAll(
                    delegate(FormationGroup fg) {
                        return !fg.HeroList.Has(
                            delegate(FormationHero fh) {
                                return fh.HeroUniqueID == h.Hero.UniqueID;
                            }
                        );
                    }
                );
            }
        );
    }

    /// <summary>
    /// Creates and registers the group on first use, then appends a new entry without checking
    /// whether the cell or the hero is already present, so a repeated call adds a second entry.
    /// FormationID is overwritten for the whole group on every call.
    /// </summary>
    public static void FormationAddHero(this LocalGamer gamer, int lineIndex, int column, HeroContainer hero, bool leader, int formationID, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
            delegate(FormationGroup fg) {
                return fg.Group == group;
            }
        );

        if (formationGroup == null) {
            formationGroup = new FormationGroup();
            formationGroup.Group = group;
            gamer.FormationGroupList.Add(formationGroup);
        }
        formationGroup.HeroList.Add(new FormationHero {
            LineIndex = lineIndex, Column = column, HeroUniqueID = hero.Hero.UniqueID, IsLeader = leader
        });
        formationGroup.FormationID = formationID;
    }


    /// <summary>
    /// A missing group reports formation 1.
    /// </summary>
    public static int GetFormationID(this LocalGamer gamer, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
            delegate(FormationGroup fg) {
                return fg.Group == group;
            }
        );
        return formationGroup != null ? formationGroup.FormationID : 1;
    }

    /// <summary>
    /// A missing group yields a new empty list that is not stored on the gamer, so adding to it
    /// changes no formation.
    /// </summary>
    public static List<FormationHero> GetFormationHeroList(this LocalGamer gamer, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
            delegate(FormationGroup fg) {
                return fg.Group == group;
            }
        );
        return formationGroup != null ? formationGroup.HeroList : new List<FormationHero>();
    }

    /// <summary>
    /// Searches LocalCache.Gamer instead of a passed gamer; null when no owned hero has the entry's
    /// UniqueID.
    /// </summary>
    public static HeroContainer GetHero(FormationHero fHero) {
        return LocalCache.Gamer.HeroList.Find(
            delegate(HeroContainer h) { return h.Hero.UniqueID == fHero.HeroUniqueID; }
        );
    }

    /// <summary>
    /// Null in three cases: no group with that number, no entry at that line and column, or no
    /// owned hero with the entry's UniqueID.
    /// </summary>
    public static HeroContainer FormationGetHero(this LocalGamer gamer, int lineIndex, int column, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
        delegate(FormationGroup fg) {
            return fg.Group == group;
        }
    );
        if (formationGroup == null) return null;
        FormationHero formationHero = formationGroup.HeroList.Find(
            delegate(FormationHero fh) {
                return fh.LineIndex == lineIndex && fh.Column == column;
            }
        );

        return formationHero != null ?
            gamer.HeroList.Find(
                delegate(HeroContainer h) {
                    return h.Hero.UniqueID == formationHero.HeroUniqueID;
                }
            ) :
            null;
    }

    /// <summary>
    /// Removes every entry of this hero from the one group only; the same hero stays in other
    /// groups.
    /// </summary>
    public static void FormationRemoveHero(this LocalGamer gamer, HeroContainer hero, int group = 1) {
        Debug.Log((hero == null) + "-" + (hero.Hero == null));
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
        delegate(FormationGroup fg) {
            return fg.Group == group;
        }
    );
        if (formationGroup != null) {
            formationGroup.HeroList.RemoveAll(
                delegate(FormationHero h) {
                    return h.HeroUniqueID == hero.Hero.UniqueID;
                }
            );
        }
    }

    /// <summary>
    /// Replaces the group's entry list with an empty one while keeping the group and its
    /// FormationID.
    /// </summary>
    public static void FormationRemoveAllHeroes(this LocalGamer gamer, int group = 1) {
        FormationGroup formationGroup = gamer.FormationGroupList.Find(
            delegate(FormationGroup fg) {
                return fg.Group == group;
            }
        );
        if (formationGroup != null) {
            formationGroup.HeroList = new List<FormationHero>();
        }
    }

    /// <summary>
    /// Heroes whose static Data.Type equals type.
    /// </summary>
    public static List<HeroContainer> GetHeroByMergeType(this LocalGamer gamer, HeroType type) {
        return gamer.HeroList.FindAll(
            delegate(HeroContainer h) { return h.Hero.Data.Type == type; }
        );
    }

    public static List<HeroContainer> GetHeroCanEvo(this LocalGamer gamer) {
        return gamer.HeroList.FindAll(
            delegate(HeroContainer h) { return h.Hero.CanEvolve; }
        );
    }

    /// <summary>
    /// Fragment sources are counted as item quantity through ItemHelper on LocalCache.Gamer; any
    /// other source counts owned copies with the matching HeroID, so three copies of one hero give
    /// 3.
    /// </summary>
    public static int GetHerosNum(this LocalGamer gamer, ItemSource itemsource) {

        if (itemsource.Type == ItemType.HeroFragment) {
            return ItemHelper.getItemsNum(LocalCache.Gamer, itemsource.ItemID);
        }
        List<HeroContainer> list = gamer.HeroList.FindAll(
            delegate(HeroContainer h) { return h.Hero.Data.HeroID == itemsource.HeroID; }
        );
        return list.Count;
    }

    public static HeroContainer GetHero(this LocalGamer gamer, Guid uniqueID) {
        return gamer.HeroList.Find(
            delegate(HeroContainer h) { return h.Hero.UniqueID == uniqueID; }
        );
    }

    /// <summary>
    /// First source whose MobID matches; when none does, a freshly constructed HeroSource is
    /// returned instead of null, so callers get an object either way.
    /// </summary>
    public static HeroSource GetHeroByMobID(int mobID) {
        IEnumerable<HeroSource> sources = SourceCache<HeroSource>.GetSourceList();
        return sources.FirstOrDefault(
            delegate(HeroSource h) { return h.MobID == mobID; }
        ) ?? new HeroSource();
    }

    /// <summary>
    /// A new list with the entries of list that match; list itself is left as it is.
    /// </summary>
    public static List<T> FindAll<T>(List<T> list, Predicate<T> match) {
        return list.FindAll(match);
    }

    /// <summary>
    /// Same fallback as GetHeroByMobID: an unknown heroID gives a new HeroSource rather than null.
    /// </summary>
    public static HeroSource GetHeroByHeroID(int heroID) {
        IEnumerable<HeroSource> sources = SourceCache<HeroSource>.GetSourceList();
        return sources.FirstOrDefault(
            delegate(HeroSource h) { return h.HeroID == heroID; }
        ) ?? new HeroSource();
    }

    // To sort list by power of heroes
    // Return: 1, 0, -1 corresponding to the return value of Compare
    public static int CompareHerocontainer(HeroContainer h1, HeroContainer h2) {
        // Power is recomputed for both heroes on every comparison, so sorting n heroes calls
        // CalculateHeroPower many times more than n.
        int p1 = Calculation.Instance().CalculateHeroPower(h1.Hero);
        int p2 = Calculation.Instance().CalculateHeroPower(h2.Hero);

        return (p1 > p2) ? 1 : (p1 == p2) ? 0 : -1;
    }

    /// <summary>
    /// Signs are reversed from CompareHerocontainer, so higher power sorts first.
    /// </summary>
    public static int CompareHerocontainerDescending(HeroContainer h1, HeroContainer h2) {
        int p1 = Calculation.Instance().CalculateHeroPower(h1.Hero);
        int p2 = Calculation.Instance().CalculateHeroPower(h2.Hero);

        return (p1 > p2) ? -1 : (p1 == p2) ? 0 : 1;
    }

    /// <summary>
    /// Same descending order, but reads the power already stored in each HeroPowerUnit.
    /// </summary>
    public static int CompareHeroPowerDescending(HeroPowerUnit h1, HeroPowerUnit h2) {
        int p1 = h1.power;
        int p2 = h2.power;

        return (p1 > p2) ? -1 : (p1 == p2) ? 0 : 1;
    }

    /// <summary>
    /// Keeps only HeroType.Hero entries, optionally drops those at zero current HP, sorts by power
    /// highest first, then keeps just the first of each Data.Name. Example: two copies named the
    /// same with power 900 and 700 leave only the 900 copy. List.Sort is not stable, so when two
    /// same-named copies tie on power either may be kept.
    /// </summary>
    public static List<HeroContainer> GetHerosByPower(this LocalGamer gamer, bool needAlive = false) {

        List<HeroPowerUnit> heroPowerList = new List<HeroPowerUnit>();

        List<HeroContainer> tempList = gamer.HeroList.FindAll(
            delegate(HeroContainer h) {
                return h.Hero.Data.Type == HeroType.Hero;
            }
        ).ToList();

        foreach (HeroContainer hero in tempList) {
            Guid id = hero.Hero.UniqueID;
            int power = Calculation.Instance().CalculateHeroPower(hero.Hero);
            HeroPowerUnit heroPowerUnit = new HeroPowerUnit(id, power);

            if (needAlive) {
                // Only an HP of exactly 0 counts as dead here.
                if (hero.getCurrentHp() == 0) {
                    continue;
                }
            }

            heroPowerList.Add(heroPowerUnit);
        }

        Comparison<HeroPowerUnit> comparison = CompareHeroPowerDescending;
        heroPowerList.Sort(comparison);

        List<HeroContainer> resList = new List<HeroContainer>();

        int pickNum = 0;
        foreach (HeroPowerUnit heroPowerUnit in heroPowerList) {
            // Containers are fetched again by UniqueID from LocalCache.Gamer, not from the gamer
            // argument.
            HeroContainer hero = LocalCache.Gamer.GetHero(heroPowerUnit.idx);

            // A name already in the result means a stronger or equal copy was taken earlier,
            // because the list is walked in descending power.
            if (resList.Find(h => h.Hero.Data.Name.Equals(hero.Hero.Data.Name)) != null) {
                continue;
            } else {
                resList.Add(hero);
                pickNum++;
            }
        }
        
        return resList;
    }

    /// <summary>
    /// Scans every hero source whose RankEquipList contains the item's ItemID and, for those with
    /// DexIndex above -1, builds a new container through convertToHeroContainer; the result
    /// describes catalogue heroes, not ones the player owns.
    /// </summary>
    public static List<HeroContainer> GetHerosByItem(this LocalGamer gamer, Item item) {
        List<HeroSource> heroList = SourceCache<HeroSource>.GetSourceList().ToList();

        heroList = heroList.FindAll(
                    delegate(HeroSource h) {
                        return h.RankEquipList.FindAll(
                               delegate(RankEquip hr) {
                                   return hr.ItemID == item.ItemID;
                               }
                        ).Count > 0;
                    }
        ).ToList();

        List<HeroContainer> retList = new List<HeroContainer>();

        foreach (HeroSource hero in heroList) {
            if (hero.DexIndex > -1) {
                HeroContainer hc = HeroUtils.convertToHeroContainer(hero.HeroID, 0, 0);
                retList.Add(hc);
            }
        }

        return retList;

    }

    /// <summary>
    /// Wraps each Hero, in order, passing the Hero itself so the container carries that instance.
    /// </summary>
    public static List<HeroContainer> ToContainerList (this List<Hero> heroList) {
        return heroList.Select(
            delegate(Hero h) {
                return HeroUtils.convertToHeroContainer(h.HeroID, 0, 0, h);
            }
        ).ToList();
    }

    /// <summary>
    /// Appends a new container with no duplicate check on UniqueID.
    /// </summary>
    public static void AddHero(this LocalGamer gamer, Hero hero) {
        gamer.HeroList.Add(new HeroContainer(hero));
    }

    /// <summary>
    /// Sorts heroList in place and returns the same list. Types without a case here, HERO_TYPE
    /// among them, return the list unsorted, though power and price are still refreshed first.
    /// </summary>
    public static List<HeroContainer> SortList(HeroSortType type, List<HeroContainer> heroList, bool descending = true) {
        Func<HeroContainer, int> func = null;
        // calculate hero power
        foreach (HeroContainer h in heroList) {
            h.HeroPower = Calculation.Instance().CalculateHeroPower(h.Hero);
            h.SellPrice = h.Hero.GetSellPrice();
        }

        switch (type) {
            case HeroSortType.STARLEVEL:
                func = delegate(HeroContainer h) { return h.Hero.Data.StarLevel; };
                break;
            case HeroSortType.TYPE:
                // The TYPE key reads the Mob's PrimeType, so every hero sorted this way needs a
                // Mob.
                func = delegate(HeroContainer h) { return (int)h.Hero.Mob.PrimeType; };
                break;
            case HeroSortType.POWER:
                func = delegate(HeroContainer h) { return h.HeroPower; };
                break;
            case HeroSortType.HP:
                func = delegate(HeroContainer h) { return h.Hero.GetAttributeValue(AttributeType.MaxHitPoint); };
                break;
            case HeroSortType.COUNTRY:
                func = delegate(HeroContainer h) { return (int)h.Hero.Data.FactionType; };
                break;
            case HeroSortType.TIME:
                func = delegate(HeroContainer h) { return h.Hero.Order; };
                break;
            case HeroSortType.RANK:
                func = delegate(HeroContainer h) { return h.Hero.Rank; };
                break;
            case HeroSortType.DEX_ID:
                func = delegate(HeroContainer h) { return h.Hero.Data.DexIndex; };
                break;
            case HeroSortType.SELL_PRICE:
                func = delegate(HeroContainer h) { return h.SellPrice; };
                break;
            default:
                return heroList;
        }
        heroList.Sort(new HeroContainerComp(func, descending));
        return heroList;
    }

    /// <summary>
    /// Sorts gamer.HeroList itself; any type without its own case sorts by Level.
    /// </summary>
    public static void SortHeroList(this LocalGamer gamer, HeroSortType type, bool isDescending = true) {
        Func<HeroContainer, int> func = null;
        // calculate hero power
        foreach (HeroContainer h in gamer.HeroList) {
            h.HeroPower = Calculation.Instance().CalculateHeroPower(h.Hero);
            h.SellPrice = h.Hero.GetSellPrice();
        }

        switch (type) {
            case HeroSortType.STARLEVEL:
                func = delegate(HeroContainer h) { return h.Hero.Data.StarLevel; };
                break;
            case HeroSortType.TYPE:
                func = delegate(HeroContainer h) { return (int)h.Hero.Mob.PrimeType; };
                break;
            case HeroSortType.TIME:
                func = delegate(HeroContainer h) { return h.Hero.Order; };
                break;
            case HeroSortType.POWER:
                func = delegate(HeroContainer h) { return h.HeroPower; };
                break;
            case HeroSortType.HP:
                func = delegate(HeroContainer h) { return h.Hero.GetAttributeValue(AttributeType.MaxHitPoint); };
                break;
            case HeroSortType.COUNTRY:
                func = delegate(HeroContainer h) { return (int)h.Hero.Data.FactionType; };
                break;
            case HeroSortType.RANK:
                func = delegate(HeroContainer h) { return h.Hero.Rank; };
                break;
            case HeroSortType.DEX_ID:
                func = delegate(HeroContainer h) { return h.Hero.Data.DexIndex; };
                break;
            case HeroSortType.SELL_PRICE:
                func = delegate(HeroContainer h) { return h.SellPrice; };
                break;
            case HeroSortType.HERO_TYPE:
                func = delegate(HeroContainer h) { return (int)h.Hero.Data.Type; };
                break;
            default: func = delegate(HeroContainer h) { return h.Hero.Level; };
                break;
        }
        gamer.HeroList.Sort(new HeroContainerComp(func, isDescending));
    }

    /// <summary>
    /// Builds a lightweight Hero per battle entry in input order: HeroID through the MobID lookup,
    /// where an unknown MobID yields the fallback source's HeroID, plus level, rank and skills.
    /// </summary>
    public static List<HeroContainer> GetHeroListByBattleInfo(List<BattleHeroInfo> infoList) {
        List<HeroContainer> heroList = new List<HeroContainer>();

        for (int i = 0; i < infoList.Count; ++i) {
            BattleHeroInfo info = infoList[i];
            HeroSource heroSrc = GetHeroByMobID(info.MobID);
            Hero localHero = new Hero();
            localHero.HeroID = heroSrc.HeroID;
            // ToList gives the new Hero its own list object, so adding or removing skills on it
            // leaves the battle entry's list unchanged.
            localHero.SkillList = info.SkillList.ToList();
            localHero.Level = info.Level;
            localHero.Rank = info.Rank;
            HeroContainer container = new HeroContainer(localHero);
            heroList.Add(container);
        }

        return heroList;
    }

    /// <summary>
    /// Prefers the entry flagged as leader, then the first entry; an empty list returns the
    /// convertToHeroContainer(1, 0, 0, null) placeholder. Rank is not copied here, unlike
    /// GetHeroListByBattleInfo.
    /// </summary>
    public static HeroContainer GetHeroListLeaderByBattleInfo(List<BattleHeroInfo> infoList) {
        BattleHeroInfo leader = infoList.Find(delegate(BattleHeroInfo h) { return h.IsLeader; });

        HeroContainer ret = HeroUtils.convertToHeroContainer(1, 0, 0, null);

        if (leader != null) {
            HeroSource heroSrc = GetHeroByMobID(leader.MobID);

            ret = new HeroContainer(new Hero {
                HeroID = heroSrc.HeroID,
                SkillList = leader.SkillList.ToList(),
                Level = leader.Level
            });

            return ret;
        } else {
            if (infoList.Count > 0) {
                HeroSource heroSrc = GetHeroByMobID(infoList[0].MobID);

                ret = new HeroContainer(new Hero {
                    HeroID = heroSrc.HeroID,
                    SkillList = infoList[0].SkillList.ToList(),
                    Level = infoList[0].Level
                });
            }
        }

        return ret;
    }

    /// <summary>
    /// Curve experience for the hero's current level, passing 100 as the final argument where
    /// GetAutoHeroFeedList passes hero.MaxLevel.
    /// </summary>
    public static int getTotalLevelExp(Hero hero) {
        int exp = Calculation.Instance().GetLevelExp(hero.Level, ExpType.Curve, hero.Data.ExpCurve, 100);
        return exp;
    }

    public static Hero GetHeroClone(this Hero hero) {
        // Result comes from SerializationHelper.DeepClone.
        Hero nHero = SerializationHelper.DeepClone(hero);
        return nHero;
    }

    /// <summary>
    /// Value of the first attribute with the given type, or 0 when the list holds none.
    /// </summary>
    public static int GetHeroRankAttribute(List<AttributeValue> attrList, AttributeType type) {
        AttributeValue item = attrList.Find(delegate(AttributeValue a) { return a.Type == type; });
        if (item != null) {
            return item.Value;
        }
        return 0;
    }

    /// <summary>
    /// Follows EvolveID to the final form and reports its star level. Example: a source at 2 stars
    /// evolving into one at 4 stars with EvolveID 0 gives 4; a source whose EvolveID is 0 or less
    /// returns its own StarLevel.
    /// </summary>
    public static int GetHeroTotalStar(HeroSource heroSrc) {
        HeroSource src = heroSrc;
        while (src.EvolveID > 0) {
            src = SourceCache<HeroSource>.GetSource(src.EvolveID);
        }
        return src.StarLevel;
    }

    /// <summary>
    /// Linear search through all mob sources; List.Find returns null when no MobID matches.
    /// </summary>
    public static MobSource GetMobSourceByHeroSource(HeroSource heroSrc) {
        MobSource mob = SourceCache<MobSource>.GetSourceList().ToList().Find(delegate(MobSource m) { return m.MobID == heroSrc.MobID; });
        return mob;
    }

    /// <summary>
    /// Walks forward through later forms only, so the starting form's own skills are never checked,
    /// and returns the star level of the first later form whose mob has a skill of this type.
    /// Example: A evolves to B evolves to C, and B has the skill, so B's StarLevel is returned; no
    /// match gives 0.
    /// </summary>
    public static int GetHeroSkillSourceUnlock(HeroSource heroSrc, SkillType type) {
        HeroSource src = heroSrc;
        while (src.EvolveID > 0) {
            src = SourceCache<HeroSource>.GetSource(src.EvolveID);
            List<MobSkill> skillList = GetMobSourceByHeroSource(src).SkillList;
            MobSkill mobSkill = skillList.Find(delegate(MobSkill s) { return s.Data.Type == type; });
            if (mobSkill != null) {
                return src.StarLevel;
            }
        }
        return 0;
    }

    /// <summary>
    /// Picks feed material for levelling hero from heroes in no formation. Because &amp;&amp; binds
    /// tighter than ||, Exp-type heroes pass regardless of star total or of being the target, while
    /// Hero-type ones need a final-form star total under 3 and must not be the target.
    /// </summary>
    public static List<HeroContainer> GetAutoHeroFeedList(Hero hero) {
        var srcList = new List<HeroContainer>();
        srcList = LocalCache.Gamer.GetRestHeroList().ToList();
        srcList = srcList.FindAll(
            delegate(HeroContainer h) { return (GetHeroTotalStar(h.Hero.Data)) < 3 && h.Hero.Data.Type == HeroType.Hero && h.Hero != hero || h.Hero.Data.Type == HeroType.Exp; }
        ).ToList();
        Func<HeroContainer, int> func = delegate(HeroContainer h) { return Calculation.Instance().GerHeroMergeExp(h.Hero); };
        // Highest merge experience first, so the five kept below are the most valuable.
        srcList.Sort(new HeroContainerComp(func, true));
        srcList = srcList.Take(5).ToList();

        int totalExp = Calculation.Instance().GetLevelExp(hero.MaxLevel, ExpType.Curve, hero.Data.ExpCurve, hero.MaxLevel);
        int currentExp = Calculation.Instance().GetLevelExp(hero.Level, ExpType.Curve, hero.Data.ExpCurve, hero.MaxLevel);
        // Experience still needed to reach MaxLevel from the current level.
        int diffExp = totalExp - currentExp;
        List<HeroContainer> food = new List<HeroContainer>();
        int tempExp = 0;
        // Adds candidates until the running total exceeds the gap. Example: gap 1000 with 600,
        // 500, 300 gives 600 then 1100, so two are taken; if the total never exceeds the gap, all
        // candidates, at most five, are returned.
        foreach (HeroContainer srcHero in srcList) {
            tempExp += Calculation.Instance().GerHeroMergeExp(srcHero.Hero);
            food.Add(srcHero);
            if (tempExp > diffExp) {
                break;
            }
        }
        return food;
    }

    /// <summary>
    /// The hero source's FromList rendered as numbered display strings.
    /// </summary>
    public static Dictionary<string, string> GetHeroFromStringList(int heroID) {
        HeroSource src = SourceCache<HeroSource>.GetSource(heroID);
        Dictionary<string, string> dic = GetStringListFromByFromList(src.FromList);
        return dic;
    }

    /// <summary>
    /// Campaigns whose hero drops include an item of type Hero for this HeroID, each listed once in
    /// source-list order even when it drops the hero through several entries.
    /// </summary>
    public static List<CampaignSource> GetHeroFromCampaignList(int heroID) {
        List<CampaignSource> canList = new List<CampaignSource>();
        foreach (CampaignSource campaign in SourceCache<CampaignSource>.GetSourceList()) {
            foreach(ItemDrop item in campaign.HeroDropList) {
                ItemSource itemSrc = SourceCache<ItemSource>.GetSource(item.ItemID);
                if (itemSrc.HeroID == heroID && itemSrc.Type == ItemType.Hero && canList.Find(c => c.CampaignID == campaign.CampaignID) == null) {
                    canList.Add(campaign);
                }
            }
        }

        return canList;
    }

    /// <summary>
    /// Only TimeLimitCampaign and Hint entries are rendered; keys count those entries from "1"
    /// upward, so other types are skipped without using a key and keys need not match positions in
    /// fromList.
    /// </summary>
    public static Dictionary<string, string> GetStringListFromByFromList(List<Redirection> fromList) {
        int index = 0;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (Redirection r in fromList) {
            if (r.Type == RedirectionType.TimeLimitCampaign) {
                index++;
                // ID is read as "campaignID|languageKey"; a non-numeric first part makes int.Parse
                // throw, and a missing second part throws on split[1].
                string[] split = r.ID.Split('|');
                int campaignID = int.Parse(split[0]);
                CampaignSource campaignSrc = SourceCache<CampaignSource>.GetSource(campaignID);
                string str = campaignSrc.Name + "\n(" + LanguageCache.Get(split[1]) + ")";
                dic.Add(index + string.Empty, str);
            } else if (r.Type == RedirectionType.Hint) {
                index++;
                // For an ID such as "x|p-q-r", the type label is the localized "p-q" and the name
                // is the localized "p-q-r"; the second part needs at least two '-' pieces.
                string[] split = r.ID.Split('|');
                string str1 = split[1];
                string[] strArr = str1.Split('-');
                string type = LanguageCache.Get(strArr[0] + "-" + strArr[1]);
                string name = LanguageCache.Get(str1);
                dic.Add(index + string.Empty, type + "·" + name);
            }
        }

        return dic;
    }

    /// <summary>
    /// Uses the first item source of type HeroFragment with this HeroID; its FromList feeds the
    /// same rendering as for heroes.
    /// </summary>
    public static Dictionary<string, string> GetHeroFragementFromByFromList(int heroID) {
        HeroSource src = SourceCache<HeroSource>.GetSource(heroID);
        ItemSource itemSrc = SourceCache<ItemSource>.GetSourceList().ToList().Find(i =>i.HeroID == heroID && i.Type == ItemType.HeroFragment);
        Dictionary<string, string> dic = GetStringListFromByFromList(itemSrc.FromList);
        
        return dic;
    }

    /// <summary>
    /// Campaigns whose hero drops include this hero's fragment item, each listed once.
    /// </summary>
    public static List<CampaignSource> GetHeroFragementFromStringList(int heroID) {
        HeroSource src = SourceCache<HeroSource>.GetSource(heroID);
        ItemSource itemSrc = SourceCache<ItemSource>.GetSourceList().ToList().Find(i => i.HeroID == heroID && i.Type == ItemType.HeroFragment);
        List<CampaignSource> ret = new List<CampaignSource>();
        foreach (CampaignSource campaign in SourceCache<CampaignSource>.GetSourceList()) {
            foreach (ItemDrop item in campaign.HeroDropList) {
                ItemSource itemSrc1 = SourceCache<ItemSource>.GetSource(item.ItemID);
                if (itemSrc1.ItemID == itemSrc.ItemID && ret.Find(c => c.CampaignID == campaign.CampaignID) == null) {
                    ret.Add(campaign);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// index is a 0-based position in FromList, whereas the dictionary keys from
    /// GetStringListFromByFromList count only handled entries from 1.
    /// </summary>
    public static void GotoCampaignByHeroFromList(int heroID, int index, GameObject windowsBG) {
        HeroSource src = SourceCache<HeroSource>.GetSource(heroID);
        Redirection dir = src.FromList[index];
        
        GotoCampaignByFromList(dir, windowsBG);
    }

    /// <summary>
    /// Hint IDs are read as "x|kind-a-b": kind "activity" opens the time-limited list with an empty
    /// ID, any other kind opens the campaign "a-b", so "x|main-1-5" opens "1-5". Time-limited IDs
    /// carry the campaign number before '|'; open campaigns route by their type and Prefix, closed
    /// ones show a hint. Other redirection types do nothing.
    /// </summary>
    public static void GotoCampaignByFromList(Redirection srcDir, GameObject windowsBG) {
        if (srcDir.Type == RedirectionType.Hint) {
            string[] str = srcDir.ID.Split('|');
            string[] strArr = str[1].Split('-');
            string type = strArr[0];
            string dir = strArr[1] + "-" + strArr[2];
            Redirection newDir = new Redirection();
            if (type.Equals("activity")) {
                newDir.Type = RedirectionType.TimeLimitCampaign;
                newDir.ID = string.Empty;
            } else {
                newDir.Type = RedirectionType.Campaign;
                newDir.ID = dir;
            }
            RedirectionManager.UIRedirection(newDir, windowsBG);
        } else if (srcDir.Type == RedirectionType.TimeLimitCampaign) {

            string[] split = srcDir.ID.Split('|');
            int campaignID = int.Parse(split[0]);
            CampaignSource campaignSrc = SourceCache<CampaignSource>.GetSource(campaignID);
            if (ActivityCampaignHelper.IsAccessible(campaignID)) {
                Redirection newDir = new Redirection();
                if (campaignSrc.Type == CampaignType.Story) {
                    newDir.Type = RedirectionType.Campaign;
                    newDir.ID = campaignSrc.Prefix;
                } else {
                    newDir.Type = RedirectionType.TimeLimitCampaign;
                    newDir.ID = campaignSrc.Prefix;
                }
                RedirectionManager.UIRedirection(newDir, windowsBG);
            } else {
                hintLimitCampaignNotOpen(campaignSrc);
            }

        }
    }

    /// <summary>
    /// For time-limited campaigns the hint text's language key is built from the first two '-'
    /// parts of Prefix: a Prefix "a-b-c" reads "activity-a-b-d". Any other campaign type gets the
    /// generic not-open text.
    /// </summary>
    public static void hintLimitCampaignNotOpen(CampaignSource fromSource) {
        if (fromSource.Type == CampaignType.TimeLimit) {

            // 判断等级是否满足其开放条件，否则提示'XX等级后开启'
            if (fromSource.RequireLevel > LocalCache.Gamer.Level) {
                string s = string.Format(TxtConstants.TXT_GAMERLEVELUNLOCK, fromSource.RequireLevel);
                TipsManager.GetInstance().ShowTips(s);
            } else {
                // 限时本的开放有可能是多个条件的组合过滤，不一定是日期，一般统一提示
                string[] strArray = fromSource.Prefix.Split('-');
                string str = LanguageCache.Get("activity-" + strArray[0] + "-" + strArray[1] + "-d");
                TipsManager.GetInstance().ShowTips(str);
            }

        } else {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_LEVELNOTOPEN);
        }
    }

    /// <summary>
    /// Same as GotoCampaignByHeroFromList but indexes the hero's fragment item FromList; index must
    /// be a valid position.
    /// </summary>
    public static void GotoCampaignByHeroFragementFromList(int heroID, int index, GameObject windowsBG) {
        HeroSource src = SourceCache<HeroSource>.GetSource(heroID);
        ItemSource itemSrc = SourceCache<ItemSource>.GetSourceList().ToList().Find(i => i.HeroID == heroID && i.Type == ItemType.HeroFragment);
        Redirection dir = itemSrc.FromList[index];
        GotoCampaignByFromList(dir, windowsBG);
    }

    /// <summary>
    /// Story campaigns open directly, time-limited ones only when accessible, and elite ones
    /// through EliteCampaign with the full Prefix; any other type does nothing.
    /// </summary>
    public static void GotoCampaignByCampaignSource(CampaignSource fromSource, GameObject windowsBG) {
        if (fromSource.Type == CampaignType.Story) {
            RedirectionManager.UIRedirection(new Redirection() { Type = RedirectionType.Campaign, ID = fromSource.Prefix }, windowsBG); 
        } else if (fromSource.Type == CampaignType.TimeLimit) {
            if (ActivityCampaignHelper.IsAccessible(fromSource.CampaignID)) {
                RedirectionManager.UIRedirection(new Redirection() { Type = RedirectionType.TimeLimitCampaign, ID = fromSource.Prefix }, windowsBG); 
            } else {
                hintLimitCampaignNotOpen(fromSource);
            }
        } else if (fromSource.Type == CampaignType.Elite) {
            Redirection newDir = new Redirection();
            newDir.Type = RedirectionType.EliteCampaign;
            string[] prefix = fromSource.Prefix.Split('-');
            newDir.ID = fromSource.Prefix;
            RedirectionManager.UIRedirection(newDir, windowsBG);
        }   
    }

    /// <summary>
    /// First skill in GetSkillList order whose SkillSource, looked up by SkillID, has the given
    /// type; null when none matches.
    /// </summary>
    public static MobSkill GetHeroSkillByType(this Hero hero, SkillType type) {
        List<MobSkill> skillList = hero.GetSkillList();
        MobSkill skill = null;
        foreach (MobSkill s in skillList) {
            SkillSource src = SourceCache<SkillSource>.GetSource(s.SkillID);
            if (src.Type == type) {
                skill = s;
                break;
            }
        }
        return skill;
    }

    /// <summary>
    /// Candidates come from heroes in no formation. The parentheses group as (same skill and Hero
    /// type) or Skill type, and the whole is combined with not being the target, so Skill-type
    /// heroes pass without a matching skill. The first five in roster order are kept, without
    /// sorting.
    /// </summary>
    public static List<HeroContainer> GetAutoHeroSkillFeedList(Hero hero, MobSkill skill) {
        var srcList = new List<HeroContainer>();
        srcList = LocalCache.Gamer.GetRestHeroList().ToList();
        srcList = srcList.FindAll(
            delegate(HeroContainer h) { return (GetHeroSkillByType(h.Hero, skill.Data.Type) != null &&
                GetHeroSkillByType(h.Hero, skill.Data.Type).SkillID == skill.SkillID &&
                h.Hero.Data.Type == HeroType.Hero || h.Hero.Data.Type == HeroType.Skill) && h.Hero != hero; }
        ).ToList();
        srcList = srcList.Take(5).ToList();

        return srcList;
    }

    /// <summary>
    /// Above the VIP threshold the option shows whenever the star level fits the limit for
    /// GlobalVar.MaxVIPLevel, not for the player's own VIP level.
    /// </summary>
    public static bool IsShortEvolveShow(this LocalGamer gamer, HeroContainer hero) {
        // VIP等级条件
        if (gamer.VIPLevel >= 7) {
            if (hero.Hero.Data.StarLevel > Calculation.Instance().GetMaxEvolveRMBHeroStarLevel(GlobalVar.MaxVIPLevel)) {
                return false;
            }
            return true;

        }
        return false;
    }

    /// <summary>
    /// Uses LocalCache.Gamer's own VIP level rather than the gamer argument, so the option can show
    /// yet be refused here.
    /// </summary>
    public static bool CheckShortEvolveRMBCanUse(this LocalGamer gamer, HeroContainer hero) {
        if (hero.Hero.Data.StarLevel > Calculation.Instance().GetMaxEvolveRMBHeroStarLevel(LocalCache.Gamer.VIPLevel)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Takes a pooled head component under root, shows only its background and rarity, clears the
    /// label, and disables the collider so the icon takes no clicks.
    /// </summary>
    public static GameObject getHeroObjectByReward(ItemReward itemReward, GameObject root) {
        GameObject obj = ComponentCache.GetInstance().Take<HeroHeadComponent>(root, string.Empty).gameObject;
        HeroHeadComponent head = obj.GetComponent<HeroHeadComponent>();
        HeroContainer container = HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(itemReward), 0, 0, null, itemReward.ItemID);
        List<HeroHeadComponent.HeroHeadPart> list = new List<HeroHeadComponent.HeroHeadPart >();

        list.Add(HeroHeadComponent.HeroHeadPart.Background);
        list.Add(HeroHeadComponent.HeroHeadPart.rarity);
        head.setHeadWithArgs(container, list);
        head.setLabel(string.Empty, Color.white);
        head.GetComponent<Collider>().enabled = false;

        return obj;
    }

    /// <summary>
    /// Same display treatment for an item icon with a quantity of 1.
    /// </summary>
    public static GameObject getItemObjectByReward(ItemReward itemReward, GameObject root) {
        GameObject obj = ComponentCache.GetInstance().Take<EquipItemComponent>(root, string.Empty).gameObject;
        EquipItemComponent item = obj.GetComponent<EquipItemComponent>();
        Item itemcon = ItemHelper.createItem(ItemHelper.getItemRewardRealID(itemReward), 1);
        item.setEquipItem(itemcon, 1);
        item.setLabel(string.Empty, Color.white);
        item.GetComponent<Collider>().enabled = false;

        return obj;
    }

    /// <summary>
    /// arg must be a string whose first '-' part picks the target: "a" opens a campaign, "e" an
    /// elite campaign, anything else a time-limited one, and the remaining parts rejoined with '-'
    /// become the ID. Example: "e-3-7" opens elite "3-7". A string with no '-' throws on strArr[1].
    /// </summary>
    public static void GotoCampaignFromEquipFromList(object arg, GameObject windowsBG ) {
        string str = (string)arg;
        string[] strArr = str.Split('-');
        Redirection dir = new Redirection();
        if (strArr[0].Equals("a")) {
            dir.Type = RedirectionType.Campaign;
            dir.ID = strArr[1];
            for (int i = 2; i < strArr.Length; ++i) {
                dir.ID = dir.ID + "-" + strArr[i];
            }
        } else if (strArr[0].Equals("e")) {
            dir.Type = RedirectionType.EliteCampaign;
            dir.ID = strArr[1];
            for (int i = 2; i < strArr.Length; ++i) {
                dir.ID = dir.ID + "-" + strArr[i];
            }
        } else {
            dir.Type = RedirectionType.TimeLimitCampaign;
            dir.ID = strArr[1];
            for (int i = 2; i < strArr.Length; ++i) {
                dir.ID = dir.ID + "-" + strArr[i];
            }

            // 这里限时探险可能出现匹配不上或未开放的情况
            CampaignSource campaignSrc = CampaignHelper.GetCampaignSourceByPrefix(dir.ID, CampaignType.TimeLimit);
            // A missing or inaccessible time-limited campaign shows a message box and returns
            // before any redirection.
            if (campaignSrc == null || campaignSrc != null && !ActivityCampaignHelper.IsAccessible(campaignSrc.CampaignID)) {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_BATTLELISTNOTEXIST, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                return;
            }
            
        }

        RedirectionManager.UIRedirection(dir, windowsBG);
    }

    public static List<string> GetChainNameList(List<FormationHero> formationHeroList) {
        List<string> nameList = new List<string>();

        return nameList;
    }
}
