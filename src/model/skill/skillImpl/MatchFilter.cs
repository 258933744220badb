/*
 * Appends a unit to result only when it passes all five criteria: ID, character type, faction,
 * gender and name. A null criterion array means no restriction. A non-null one, even an empty one,
 * requires at least one matching entry, so an empty array rejects every unit. Faction, gender and
 * name come from the HeroSource and MobSource tables, keyed by the hero's character ID. The first
 * failed criterion returns without touching result.
 */
using System.Collections.Generic;
using model.hero;
using COTK.Models;
using CYMEZO.Game;
using model;
using DrasaNia.Framework;

namespace model.skill.skillImpl
{
    public static class MatchFilter
    {
        public static void Filter (int[] idFilter, IBattleUnit atckable, CharacterType[] heroType, FactionType[] countries, Gender[] genders, string[] nameFilter, LinkedList<IBattleUnit> result)
        {
            // Each section resets match to false and sets it true on any hit. With ids {3, 7}, a
            // hero with ID 7 passes this step and moves on to the type check.
            bool match = false;
            if (idFilter == null)
            {
                match = true;
            }
            else
            {
                // Each non-null criterion casts the unit to HeroUnitModel, which throws for any
                // other unit type.
                COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)(atckable);
                foreach (int id in idFilter)
                {
                    if (heroModel.getID() == id)
                    {
                        match = true;
                    }
                }
            }
            if (!match)
            {
                return ;
            }

            match = false;
            if (heroType == null)
            {
                match = true;
            }
            else
            {
                COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)(atckable);
                foreach (CharacterType characterType in	 heroType)
                {
                    if (characterType == heroModel.character.characterType)
                    {
                        match = true;
                    }
                }
            }
            if (!match)
            {
                return ;
            }

            match = false;
            if (countries == null)
            {
                match = true;
            }
            else
            {
                COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)(atckable);
                foreach (FactionType factionType in	 countries)
                {
                    // A missing HeroSource is logged once per listed faction and counts as no
                    // match.
                    HeroSource source = SourceCache<HeroSource>.GetSource(heroModel.character.ID);
                    if (source == null)
                    {
                        UnityEngine.Debug.LogError(heroModel.character.ID + " herosource is null");
                    }
                    if (source != null && source.FactionType == factionType)
                    {
                        match = true;
                    }
                }
            }
            if (!match)
            {
                return ;
            }

            match = false;
            if (genders == null)
            {
                match = true;
            }
            else
            {
                COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)(atckable);
                foreach (Gender gender in	 genders)
                {
                    // Gender and name are read from the MobSource found through the hero source's
                    // MobID. A missing entry at either step counts as no match and is not logged.
                    HeroSource source = SourceCache<HeroSource>.GetSource(heroModel.character.ID);
                    if (source != null)
                    {
                        MobSource mobSource = SourceCache<MobSource>.GetSource(source.MobID);
                        {
                            if (mobSource != null && mobSource.Gender == gender)
                            {
                                match = true;
                            }
                        }
                    }
                }
            }
            if (!match)
            {
                return ;
            }

            match = false;
            if (nameFilter == null)
            {
                match = true;
            }
            else
            {
                COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)(atckable);
                // Names are compared with ordinal, case-sensitive string equality.
                foreach (string filterName in nameFilter)
                {
                    HeroSource source = SourceCache<HeroSource>.GetSource(heroModel.character.ID);
                    if (source != null)
                    {
                        MobSource mobSource = SourceCache<MobSource>.GetSource(source.MobID);
                        if (mobSource != null && mobSource.Name == filterName)
                        {
                            match = true;
                        }
                    }
                }
            }
            if (!match)
            {
                return ;
            }
            // Reached only when every criterion matched. result is appended to and never cleared
            // here, so it can collect matches across many units.
            result.AddLast(atckable);
            
        }
    }
}
