/*
 * Abstract base for grid path finders that also observe GameEvent notifications. Subclasses supply
 * search, range queries, grid analysis, occupancy tracking and reset, while the base holds two
 * delegates converting between world positions and grid point arrays. Vector2Point and
 * Point2Vector call these delegates and fall back when one is unset, so their results depend on
 * both setters having been called.
 */
using System.Collections.Generic;
using model;
using UnityEngine;

namespace pathfinder
{
    public abstract class PathFinder : IObserver<GameEvent>
    {
        protected Vector2Point v2p;
        protected Point2Vector p2v;

        public abstract void update(IObservable<GameEvent> notifier, GameEvent evt);
        public abstract LinkedList<Vector3> findPath(IBattleUnit attackable, float[] startPos, List<IMatcher> matcherLst, out IBattleUnit target);
        public abstract IEnumerable<IBattleUnit> getAttackableInRange(float[] pos, float range);
        public abstract void analyze();
        public abstract void moveOn(IBattleUnit attackable, int[] point);
        public abstract void moveAway(IBattleUnit attackable, int[] point);
        public abstract bool isOccupied(int[] point, IterateOccupied iterator);
        public abstract void Reset();

        protected PathFinder()
        {
            
        }

        public void updateFrame()
        {

        }

        public void setVector2Point(Vector2Point v2p)
        {
            this.v2p = v2p;
        }

        public void setPoint2Vector(Point2Vector p2v)
        {
            this.p2v = p2v;
        }
        /// <summary>
        /// Returns null when no delegate is set, so a caller that indexes the result needs v2p
        /// assigned first.
        /// </summary>
        public float[] Vector2Point(Vector3 v)
        {
            if (v2p != null)
            {
                return v2p(v);
            }
            return null;
        }
        /// <summary>
        /// Returns the zero vector when no delegate is set, which cannot be told apart from a real
        /// origin.
        /// </summary>
        public Vector3 Point2Vector(float[] point)
        {
            if (p2v != null)
            {
                return p2v(point);
            }
            return new Vector3(0, 0, 0);
        }
    }


}
