/*
 * Builds a drag tutorial step from a flat parameter list. The list is split at each "-1" marker
 * into groups. The first group locates the object to drag, the second locates the drop target, and
 * an optional third group with a single value gives a timeout. When acted, both transforms are
 * located and the guide manager shows the drag tutorial; its callback reports the action finished
 * to the introduction manager.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using OBRONEX.IntroSystem;
using model;
using utils;

namespace COTK.Controllers.IntroImpl
{
    public class DragAction : IAction
    {
        /// <summary>
        /// Separator between parameter groups; C# string == compares by value, so any "-1" entry
        /// ends a group.
        /// </summary>
        private static readonly string EOF = "-1";

        private TransformLocator toDragPath;
        private TransformLocator dragToPath;
        private float timeOut = -1f;

        public DragAction(string[] paras)
        {
            //split paras with EOF;
            List<string[]> locatorParams = new List<string[]>();
            // Start index of the group being collected. Items after the last "-1" never form a
            // group. Example: {"a","b","-1","c","-1","2.5","-1","x"} gives [a,b], [c], [2.5]; "x"
            // is dropped.
            int offset = 0;
            for (int i = 0; i < paras.Length; i++)
            {
                if (paras[i] == EOF)
                {
                    string[] temp = SubArray(paras, offset, i - offset);
                    offset = i + 1; //skip EOF
                    locatorParams.Add(temp);
                }
            }

            // Any groups beyond the third are ignored.
            if (locatorParams.Count >= 2)
            {
                toDragPath = new TransformLocator(locatorParams[0], offset: 0, len: locatorParams[0].Length);
                dragToPath = new TransformLocator(locatorParams[1], offset: 0, len: locatorParams[1].Length);

                if (locatorParams.Count >= 3 && locatorParams[2].Length == 1)
                {
                    // float.Parse uses the invariant culture and throws on malformed text; the
                    // timeout stays -1 unless exactly one value follows.
                    timeOut = float.Parse(locatorParams[2][0], CultureInfo.InvariantCulture);
                }
            }
            else
            {
                Debug.LogError("Wrong param list length");
            }
        }

        /// <summary>
        /// Copies len entries starting at offset. A "-1" right after another gives len 0 and an
        /// empty group.
        /// </summary>
        string[] SubArray(string[] strs, int offset, int len)
        {
            string[] subStrs = new string[len];
            int j = 0;
            for (int i = offset; i < offset + len; i++)
            {
                subStrs[j] = strs[i];
                j++;
            }
            return subStrs;
        }

        public void act()
        {
            Transform src = toDragPath.locateTransform();
            Transform dest = dragToPath.locateTransform();
            // If either transform cannot be found, nothing is shown and no finish is reported from
            // here.
            if (src != null && dest != null)
            {
                UIGuideManager.INSTANCE.ShowDragTutorial(src.gameObject, dest.gameObject, () =>
                 {
                     GameManager.getInstance().introductionManager.OnActionFinished(this);
                 }, timeOut);
            }
        }
    }
}
