/*
 * Selects active battle units of the filter side that lie in a rectangle aligned with the owner's
 * forward direction, and can optionally pick count of them by index. Width and height arrive in
 * hundredths and are compared against offsets divided by the battle scale. showRange draws the
 * same rectangle parented to the owner.
 */
using System.Collections.Generic;
using System.Linq;
using COTK.Models;
using UnityEngine;

namespace model.skill.skillImpl 
{
    public class RectFilter : IFilter
    {
        private IBattleUnit owner;
        private float width;
        private float height;
        private GameSide filterSide;
        private IndexPicker picker;
        private int count;

        private OBRONEX.Framework.GeneralShapes.DirectionalRectComponent rectComp;


        

        public RectFilter(IBattleUnit owner, GameSide filterSide, int height, int width, int count = 0, bool allowDuplicated=false) 
        {
            this.owner = owner;
            // A width of 150 is stored as 1.5.
            this.width = width / 100.0f;
            this.height = height / 100.0f;
            this.filterSide = filterSide;
            
            this.count = count;
            // allowDuplicated chooses a picker that may return the same index more than once.
            if (allowDuplicated)
            {
                picker = new DuplicatedPicker();
            }
            else
            {
                picker = new NoneDuplicatedPicker();
            }
        }

        protected override LinkedList<IBattleUnit> doFilter()
        {
            LinkedList<IBattleUnit> results = new LinkedList<IBattleUnit>();

            var units = GameManager.getInstance().battleManager.GetActiveBattleUnit ();
            // use forward to represent direction
            var p0Forward = owner.getRenderLayer().forward.normalized;

            var point = GameManager.getInstance().getPathFinder().Vector2Point(Vector3.zero);
            foreach (var unit in units)
            {
                if (unit != null)   // 观察到有 units 里存在null元素，不知道具体问题出在哪
                {
                    if (unit.getGameSide () == filterSide || filterSide == GameSide.neutral)
                    {
                        // check distance
                        float distance;
                        var offsetPos = unit.getPosition () - owner.getPosition ();
                        float dis = offsetPos.magnitude;
                        distance = dis > 0 ? dis : 0;

                        // check rotation
                        var p1p0 = unit.getPosition() - owner.getPosition();
                        // Dividing by the battle scale puts the offset in the same units as width
                        // and height.
                        p1p0 = p1p0 / GameManager.getInstance().battleManager.getScale();
                        // y1 is the distance along forward with its sign dropped, so units behind
                        // the owner are measured the same way as units ahead.
                        var y1 = Mathf.Abs(Vector3.Dot(p1p0, p0Forward));
                        // x1 is the squared sideways distance. The clamp at zero stops rounding
                        // from handing Sqrt a small negative value, which would give NaN.
                        var x1 = Mathf.Max((p1p0.sqrMagnitude - y1 * y1), 0f);
                        var x = Mathf.Sqrt(x1);
                     
                        // Worked case with scale 1, forward (0,0,1) and offset (1,0,2): y1 is 2
                        // and x is 1, so the unit passes for width 1.5 and height 3. The owner
                        // itself, with zero offset, passes whenever its side passes.
                        if ((x >= 0 && x <= width) && (y1 >= 0 && y1 <= height))
                        {
                            results.AddLast(unit);
                        }                       
                        
                    }
                }
            }
            // off-random pick included
            if (count > 0) 
            {
                // The picker runs only when count is above 0; with the default of 0 every matching
                // unit is returned. The results are copied to an array so the indexes can be read.
                var picked = picker.pickupIndexes(results.Count, count);
                LinkedList<IBattleUnit> filtered = new LinkedList<IBattleUnit>();
                var indexable = results.ToArray();
                for (int i = 0; i < picked.Length; ++i)
                {
                    filtered.AddLast(indexable[picked[i]]);
                }
                results = filtered;  
            }
            return results;
        }

        public override void showRange()
        {
            rectComp = new OBRONEX.Framework.GeneralShapes.DirectionalRectComponent(width,height);
            var scale = GameManager.getInstance().battleManager.getScale();
            // Only the battle scale is applied here, because width and height are passed into the
            // component itself.
            rectComp.GetRoot().transform.localScale = new Vector3(scale, scale, scale);

            rectComp.GetRoot().transform.parent = owner.getRenderLayer();
            rectComp.GetRoot().transform.localPosition = Vector3.zero;
            rectComp.GetRoot().transform.LookAt(rectComp.GetRoot().transform.position +
                owner.getRenderLayer().forward, Vector3.up);
        }


        public override void hideRange()
        {
            if (rectComp != null)
            {
                GameObject.Destroy(rectComp.GetRoot().gameObject);
                rectComp = null;
            }
        }

    }

}
