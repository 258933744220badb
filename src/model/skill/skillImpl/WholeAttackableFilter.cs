/*
 * Returns every living unit of the filter side within the owner's range and facing cone, with no
 * random pick. Candidates come from the path finder and pass side, HP, self, root and angle checks
 * in that order. The survivors are copied into a linked list in the order they were found.
 */
using System.Collections.Generic;
using UnityEngine;
using COTK.Factory;
namespace model.skill.skillImpl
{
    public class WholeAttackableFilter : RangeFilter
    {
        protected utils.FakeRandomGen random;
        protected bool excludeSelf;

        public WholeAttackableFilter(GameSide side, float range, COTK.Models.HeroUnitModel heroModel, 
                                       int degree = 360, 
                                       bool excludeSelf=false):
            base(range, heroModel, degree, side)
        {
            this.excludeSelf = excludeSelf;
        }
        protected override LinkedList<IBattleUnit> doFilter()
        {
            //check random
            COTK.Models.HeroUnitModel hero = owner;
            // The generator is seeded once from 100 times |x| + |z| of the owner's position, as in
            // the random filters.
            if (random == null)
            {
                float[] attackerPos = new float[2] { hero.getPosition().x, hero.getPosition().z };
                int seed = (int)(100 * (Mathf.Abs(attackerPos[0]) + Mathf.Abs(attackerPos[1])));
                random = new utils.FakeRandomGen(0, 1000, seed);
            }
            
            List<IBattleUnit> units = new List<IBattleUnit>();
            // An owner with no root yields an empty list before any render layer is read.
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
                if (unit.getGameSide() == filterSide || filterSide==GameSide.neutral){
                    if (unit.getHP() > 0){
                        if (unit!=hero || !excludeSelf){
                            if (unit.getRoot()!=null){
                                Vector3 unitDir = unit.getRoot().position-pos;
                                float rad = Vector3.Angle(forward, unitDir);
                                // A degree of 360 gives a half-angle of 180, the largest value
                                // Vector3.Angle returns, so every direction passes.
                                if (rad <= degree / 2){
                                    units.Add(unit);
                                }
                            }
                        }
                    }
                }
            }

            LinkedList<IBattleUnit> results = new LinkedList<IBattleUnit>();

            // units is copied in order into the linked list that doFilter returns.
            foreach (var unit in units){
                results.AddLast(unit);
            }
            return results;
        }

        
    }
    
}
