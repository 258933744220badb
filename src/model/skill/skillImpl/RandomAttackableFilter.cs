/*
 * Selects up to count living battle units of the filter side inside the owner's range and facing
 * cone, then chooses among them by index through an IndexPicker. RangeFilter supplies the range
 * (already divided by 100), the cone width in degrees and the side. The constructor chooses the
 * picker, and doFilter gathers candidates from the path finder before handing their count to that
 * picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using COTK.Factory;
namespace model.skill.skillImpl
{
    public class RandomAttackableFilter : RangeFilter
    {
        protected utils.FakeRandomGen random;
        protected int count;
        protected IndexPicker picker;
        protected bool excludeSelf;
        public RandomAttackableFilter(GameSide side, float range, COTK.Models.HeroUnitModel heroModel, 
                                       float degree = 360, int count = 1, 
                                       int duplicate = 0, bool excludeSelf=false):
            base(range,heroModel,degree,side)
        {
            this.count = count;
            // A duplicate of 0 selects NoneDuplicatedPicker; any other value, including a negative
            // one, selects DuplicatedPicker.
            if (duplicate==0)
            {
                picker = new NoneDuplicatedPicker();
            }
            else
            {
                picker = new DuplicatedPicker();
            }
            this.excludeSelf = excludeSelf;
        }
        protected override LinkedList<IBattleUnit> doFilter()
        {
            
            //check random
            COTK.Models.HeroUnitModel hero = owner;
            // The generator is built once, on the first filter call, and seeded from the owner's
            // position at that moment: 100 times the sum of absolute x and z, truncated, so a
            // position of (1.5, 0, -2.25) gives 375.
            if (random == null)
            {
                float[] attackerPos = new float[2] { hero.getPosition().x, hero.getPosition().z };
                int seed = (int)(100 * (Mathf.Abs(attackerPos[0]) + Mathf.Abs(attackerPos[1])));
                random = new utils.FakeRandomGen(0, 1000, seed);
            }
            
            List<IBattleUnit> units = new List<IBattleUnit>();
            if (hero.getRoot() == null)
            {
                return new LinkedList<IBattleUnit>();
            }
            Vector3 forward = hero.getRenderLayer().forward;
            Vector3 pos = hero.getRenderLayer().position;

            float[] owerPoints = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());

            var availables = GameManager.getInstance().getPathFinder().getAttackableInRange(
                owerPoints, range);
            foreach (IBattleUnit unit in availables){
                // A filterSide of neutral accepts units of every side.
                if (unit.getGameSide() == filterSide || filterSide==GameSide.neutral){
                    if (unit.getHP() > 0){
                        if (unit!=hero || !excludeSelf){
                            if (unit.getRoot()!=null){
                                Vector3 unitDir = unit.getRoot().position-pos;
                                float rad = Vector3.Angle(forward, unitDir);
                                // Vector3.Angle returns 0 to 180 degrees, so the default degree of
                                // 360 gives a half-angle of 180 and keeps every direction, while
                                // 90 keeps units within 45 degrees of forward.
                                if (rad <= degree / 2){
                                    units.Add(unit);
                                }
                            }
                        }
                    }
                }
            }

            //randomPick
            LinkedList<IBattleUnit> results = new LinkedList<IBattleUnit>();


            // The picker sees only the number of candidates. Each index it returns reads back into
            // units, so the order of results follows the picker's output.
            int[] picked = picker.pickupIndexes(units.Count, count);
            for (int i=0;i<picked.Length;++i)
            {
                results.AddLast(units[picked[i]]);
            }

            return results;
        }
        
    }
    
}
