/*
 * Finds living heroes of the filter side inside the owner's range and facing cone and runs each
 * through MatchFilter with id, character type, faction, gender and name criteria. It then chooses
 * among the matches by index. It follows the same path as RandomAttackableFilter: path-finder
 * candidates, then side, hero, HP, root, self and angle checks, then an IndexPicker chosen in the
 * constructor from the duplicated flag.
 */
using COTK.Models;
using model.hero;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using DrasaNia.Framework;

namespace model.skill.skillImpl
{
    public class RandomHeroFilter : RangeFilter
    {
        protected const int MAX_RAND = 1000;
        protected CharacterType[] heroType;
        protected CYMEZO.Game.FactionType[] countries;
        protected Gender[] genders;
        protected string[] _nameFilter;
        protected int[] idFilter;
        protected utils.FakeRandomGen random;

        
        protected IndexPicker picker;
        protected int count;
        protected bool excludeSelf;

        public RandomHeroFilter(GameSide side, float range, int[] idFilter, CharacterType[] type, CYMEZO.Game.FactionType[] countries, Gender[] genders, string[] nameFilter, HeroUnitModel heroModel,
                                 int degree=360,int count=1, int duplicated=0,
                                 bool excludeSelf=false) : base(range, heroModel, degree, side)
        {
            heroType = type;
            this.idFilter = idFilter;
             
            // Zero means picks without repeats; any other value allows the same index to come back
            // more than once.
            if (duplicated==0)
            {
                picker = new NoneDuplicatedPicker();
            }
            else 
            {
                picker = new DuplicatedPicker();
            }
            this.count = count;
            this.excludeSelf = excludeSelf;
            this.countries = countries;
            this.genders = genders;
            _nameFilter = nameFilter;
        }

        /// <summary>
        /// Zeroes the height and returns the length in the horizontal plane, so (3, 5, 4) gives 5.
        /// </summary>
        float getVerticalDistance(Vector3 dis)
        {
            dis.y = 0;
            return dis.magnitude;
        }

        protected override LinkedList<IBattleUnit> doFilter()
        {
            //check random
            HeroUnitModel hero = owner;
            if (random == null)
            {
                float[] attackerPos = new float[2]{hero.getPosition().x,hero.getPosition().z};
                int seed = (int)(100 * (Mathf.Abs(attackerPos[0]) + Mathf.Abs(attackerPos[1])));
                // Seeded once from 100 times |x| + |z| of the owner's position at first use, with
                // an upper bound of MAX_RAND - 1, which is 999.
                random = new utils.FakeRandomGen(0, MAX_RAND - 1,seed);
            }
            LinkedList<IBattleUnit> units = new LinkedList<IBattleUnit>();

            if (hero.getRoot()==null)
            {
                return new LinkedList<IBattleUnit>();
            }
            Vector3 forward = hero.getRenderLayer().forward;
            Vector3 pos = hero.getRenderLayer().position;

            var availables = GameManager.getInstance().getPathFinder().getAttackableInRange(
                GameManager.getInstance().getPathFinder().Vector2Point(hero.getPosition()), range);
            foreach (IBattleUnit unit in availables){
                if (unit.getGameSide() == filterSide || filterSide==GameSide.neutral){
                    // Like RandomAttackableFilter, getRoot is null-checked before its
                    // position is read below.
                    if (unit is HeroUnitModel && unit.getHP()>0 && unit.getRoot()!=null){
                        if (unit!=hero || !excludeSelf){
                            Vector3 unitDir = unit.getRoot().position - pos;
                            float rad = Vector3.Angle(forward, unitDir);
                            // degree here is the float field from RangeFilter, so an odd
                            // constructor value such as 45 gives a half-angle of 22.5 rather than
                            // being rounded down.
                            if (rad<=degree/2)
                            {
                            // units is handed to MatchFilter.Filter with the criteria arrays; what
                            // it holds after the loop is whatever that call has added.
                            MatchFilter.Filter(idFilter, unit, heroType, countries, genders, _nameFilter, units);
                            }
                        }
                    }
                }
            }

            //randomPick
            LinkedList<IBattleUnit> results = new LinkedList<IBattleUnit>();

            
            int[] picked = picker.pickupIndexes(units.Count, count);
            // The linked list is copied to a List so the picker's indexes can be read by position.
            var list = units.ToList();
            for (int i=0;i<picked.Length;++i)
            {
                results.AddLast(list[picked[i]]);
            }

            return results;
        }
    }
    
}
