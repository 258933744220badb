/*
 * Hero conditions that filter a list of heroes through FilterMatched and name themselves through
 * GetDescription. MaxNumCondition accepts or rejects the whole list by its size.
 * SpecifyTypeCondition keeps each hero separately by testing it against the configured hero types
 * and their string parameters.
 */
using System.Collections.Generic;
using CYMEZO.Game;
using COTK.Models.Enumerations;

namespace COTK.Models.HeroCondition
{
    public class HeroConditionFactory
    {
        public static HeroCondition CreateCondition(HeroType type, int conditionType)
        {
            return null;
        }
    }

    public class MaxNumCondition : HeroCondition
    {
        private int maxNum;
        public MaxNumCondition(int maxNum)
        {
            this.maxNum = maxNum;
        }

        /// <summary>
        /// Returns the input list itself when it has at most maxNum heroes, otherwise a new empty
        /// list. Example: maxNum 3 with four heroes returns an empty list.
        /// </summary>
        public List<CYMEZO.Game.Hero> FilterMatched(List<CYMEZO.Game.Hero> heroes)
        {
            if (heroes.Count <= maxNum)
            {
                return heroes;
            }
            return new List<CYMEZO.Game.Hero>();
        }


        public string GetDescription()
        {
            return "MaxNumCondition";
        }
    }


    public class SpecifyTypeCondition : HeroCondition
    {
        /// <summary>
        /// Parallel to param: types[i] is tested with the strings in param[i].
        /// </summary>
        private HeroType[] types;
        private string[][] param;
        public SpecifyTypeCondition(HeroType[] types, string[][] param)
        {
            this.types = types;
            this.param = param;
        }

        public List<CYMEZO.Game.Hero> FilterMatched(List<CYMEZO.Game.Hero> heroes)
        {
            List<CYMEZO.Game.Hero> heros = new List<CYMEZO.Game.Hero>();
            foreach (var item in heroes)
            {
                if (Match(item))
                    heros.Add(item);
            }
            return heros;
        }

        /// <summary>
        /// The first type that reaches a return decides the result alone, so later types are not
        /// checked. GENDER, COUNTRY and ATTRIBUTE compare against param[i][0] as an integer. LEVEL,
        /// RANK and STAR read param[i][0] as the operator "&gt;", "=" or "&lt;" and param[i][1] as
        /// the number. Example: types {LEVEL} with param {{"&gt;", "30"}} matches a level 31 hero
        /// and not a level 30 one. An unknown operator or type moves on to the next entry, and when
        /// none decides, the hero is rejected.
        /// </summary>
        private bool Match(CYMEZO.Game.Hero hero)
        {
            int i =0;
            foreach (var item in types)
            {
                switch (item)
                {
                    case HeroType.GENDER:
                        // int.Parse throws a FormatException when the parameter text is not a
                        // number.
                        return (int)hero.Mob.Gender == int.Parse(param[i][0]);
                    case HeroType.COUNTRY:
                        // A hero with null Data never matches COUNTRY, and likewise for STAR
                        // below.
                        return hero.Data != null && (int)hero.Data.FactionType == int.Parse(param[i][0]);
                    case HeroType.ATTRIBUTE:
                        return (int)hero.Mob.PrimeType == int.Parse(param[i][0]);
                    case HeroType.LEVEL:
                        switch (param[i][0])
                        { 
                            case ">":
                                return hero.Level > int.Parse(param[i][1]);
                            case "=":
                                return hero.Level == int.Parse(param[i][1]);
                            case "<":
                                return hero.Level < int.Parse(param[i][1]);
                            default:
                                break;
                        }
                        break;
                    case HeroType.RANK:
                        switch (param[i][0])
                        {
                            case ">":
                                return hero.Rank > int.Parse(param[i][1]);
                            case "=":
                                return hero.Rank == int.Parse(param[i][1]);
                            case "<":
                                return hero.Rank < int.Parse(param[i][1]);
                            default:
                                break;
                        }
                        break;
                    case HeroType.STAR:
                        switch (param[i][0])
                        {
                            case ">":
                                return hero.Data != null && hero.Data.StarLevel > int.Parse(param[i][1]);
                            case "=":
                                return hero.Data != null && hero.Data.StarLevel == int.Parse(param[i][1]);
                            case "<":
                                return hero.Data != null && hero.Data.StarLevel < int.Parse(param[i][1]);
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                i++;
            }
            return false;
        }


        public string GetDescription()
        {
            return "SpecifiedTypeCondition";
        }


    }

}
