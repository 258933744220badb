/*
 * Reactivates two UI objects found by walking the path arrays in FuryBallPath. The first lookup is
 * scene-wide with GameObject.Find, and each later entry is found as a child of the previous match.
 * It then reports itself finished immediately, whether or not either object was found.
 */
using System;
using OBRONEX.IntroSystem;
using UnityEngine;
using Object = UnityEngine.Object;
using CYMEZO.UIData;
using CYMEZO.Scene;

namespace COTK.Controllers.IntroImpl
{
    public class RestoreFuryEdgeAction : IAction
    {
        public RestoreFuryEdgeAction()
        {

        }

        public void act()
        {



            GameObject rootObj = null;
            // If a child lookup fails, the walk stops and the last object found is activated; for
            // example, with [A, B, C] and B missing under A, A itself is enabled. If a scene-wide
            // Find fails, rootObj stays null and the next entry is tried scene-wide.
            foreach (string p in FuryBallPath.EDGE_PATH)
            {
                if (rootObj == null)
                {
                    rootObj = GameObject.Find(p);
                    continue;
                }
                else
                {
                    Transform t = rootObj.transform.FindChild(p);
                    if (t != null)
                    {
                        rootObj = t.gameObject;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (rootObj != null)
            {
                rootObj.SetActive(true);

            }


            // Reset so the second walk starts with a scene-wide lookup rather than beneath the
            // edge object.
            rootObj = null;
            foreach (string p in FuryBallPath.ENERGY_MASK_PATH)
            {
                if (rootObj == null)
                {
                    rootObj = GameObject.Find(p);
                    continue;
                }
                else
                {
                    Transform t = rootObj.transform.FindChild(p);
                    if (t != null)
                    {
                        rootObj = t.gameObject;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (rootObj != null)
            {
                rootObj.SetActive(true);

            }

          
            model.GameManager.getInstance().introductionManager.OnActionFinished(this);
        }
    }
}
