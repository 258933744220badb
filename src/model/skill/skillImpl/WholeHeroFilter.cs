/*
 * Returns all living heroes of the filter side within the owner's range and facing cone that pass
 * MatchFilter's id, character type, faction, gender and name criteria. Unlike the random filters
 * it has no picker. The list it returns is the same one given to MatchFilter.Filter.
 */
using COTK.Models;
using model.hero;
using System.Collections.Generic;
using UnityEngine;

using DrasaNia.Framework;

namespace model.skill.skillImpl
{
    public class WholeHeroFilter : RangeFilter
    {
        protected CharacterType[] heroType;
        protected int[] idFilter;
        protected string[] _nameFilter;
        protected bool excludeSelf;
        protected CYMEZO.Game.FactionType[] countries;
        protected Gender[] genders;

        public WholeHeroFilter(GameSide side, float range, int[] idFilter, CharacterType[] type, CYMEZO.Game.FactionType[] countries, Gender[] genders, string[] nameFilter, HeroUnitModel heroModel,
                                 int degree=360,
                                 bool excludeSelf=false, float hitRate = 1) : base(range, heroModel, degree, side)
        {
            heroType = type;
            this.idFilter = idFilter;
            this.excludeSelf = excludeSelf;
            this.countries = countries;
            this.genders = genders;
            _nameFilter = nameFilter;
        }

        /// <summary>
        /// Drops the height and returns the horizontal length, so (6, 2, 8) gives 10.
        /// </summary>
        float getVerticalDistance(Vector3 dis)
        {
            dis.y = 0;
            return dis.magnitude;
        }

        protected override LinkedList<IBattleUnit> doFilter()
        {
            HeroUnitModel hero = owner;

            LinkedList<IBattleUnit> units = new LinkedList<IBattleUnit>();

            // This filter guards on the render layer, which forward and position are read from,
            // and returns the empty list before any path-finder lookup.
            if (hero.getRenderLayer()==null)
            {
                return units;
            }

            Vector3 forward = hero.getRenderLayer().forward;
            Vector3 pos = hero.getRenderLayer().position;

            var availables = GameManager.getInstance().getPathFinder().getAttackableInRange(
                GameManager.getInstance().getPathFinder().Vector2Point(hero.getPosition()), range);
            foreach (IBattleUnit unit in availables){
                // The checks run hero type and HP first, then self-exclusion, then side, then root
                // and angle.
                if (unit is HeroUnitModel && unit.getHP()>0){
                    if (unit!=hero || !excludeSelf){
                        if (unit.getGameSide() == filterSide || filterSide==GameSide.neutral){
                            // Candidates without a root are skipped.
                            if (unit.getRoot() == null)
                            {
                                continue;
                            }
                            Vector3 unitDir = unit.getRoot().position - pos;
                            float rad = Vector3.Angle(forward, unitDir);
                            // degree comes from RangeFilter as a float, so 90 keeps heroes within
                            // 45 degrees of forward and 360 keeps all of them.
                            if (rad <= degree / 2)
                            {
                                // MatchFilter.Filter receives units directly, so whatever it adds
                                // becomes the result.
                                MatchFilter.Filter(idFilter, unit, heroType, countries, genders, _nameFilter, units);
                            }
                        }
                    }
                }
            }
            return units;
        }
    }
    
}
