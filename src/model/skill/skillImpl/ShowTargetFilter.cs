/*
 * Base for filters that mark their latest result with arrow objects over each unit. The arrows are
 * loaded from a pool on showRange and returned to it on hideRange.
 */
using COTK.Models;

using UnityEngine;
using utils;

using System.Collections.Generic;

namespace model.skill.skillImpl
{
    public abstract class ShowTargetFilter: IFilter 
    {
        protected bool _isEnemy;
        protected LinkedList<IBattleUnit> latestResult = new LinkedList<IBattleUnit>();
        protected List<GameObject> signals = new List<GameObject>();

        public ShowTargetFilter(bool isEnemy = true): base()
        {
            _isEnemy = isEnemy;
        }

        protected static readonly string ARROW_RED = "FX/arrowred";
        protected static readonly string ARROW_GREEN = "FX/arrowgreen";

        public override void showRange()
        {
            var path = string.Empty;
            // Markers are shown only for enemy filters; each is a red arrow parented to the unit's
            // render layer at 0.5 above its origin.
            if (_isEnemy && latestResult != null)
            {
                foreach (var unit in latestResult)
                {
                    path = ARROW_RED;
                    var signal = TransformUtil.getInstance().loadTransform(path).gameObject;
                    // The object's name is set to the prefab path because hideRange pools it under
                    // that name.
                    signal.name = path;
                    signal.transform.parent = unit.getRenderLayer();
                    signal.transform.localPosition = new Vector3(0, 0.5f, 0);
                    signals.Add(signal);
                }
            }
        }

        public override void hideRange()
        {
            foreach (var signal in signals)
            {
                // Unity's overloaded equality also treats destroyed objects as null, so markers
                // destroyed along with their unit are skipped. The list is cleared either way.
                if (signal != null)
                {
                    signal.transform.parent = null;
                    TransformUtil.getInstance().poolGameObject(signal.transform, signal.name);
                }
            }
            signals.Clear();
        }
    }
}
