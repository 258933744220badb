/*
 * Hides the fury edge object in the UI, optionally hides the energy mask too, and always reports
 * the action finished.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;

namespace COTK.Controllers.IntroImpl
{
	public class HideFuryEdgeAction:IAction
	{
        private bool _hideEnergyMask = false;
        public HideFuryEdgeAction(bool hideEnergyMask = false)
        {
            _hideEnergyMask = hideEnergyMask;
        }

        public void act()
        {
            // Walks EDGE_PATH. While nothing has been found yet, each name is looked up globally
            // with GameObject.Find, which only finds active objects. So if "UIRoot" is missing,
            // the next name is tried globally. After a hit, each following name is searched among
            // the children of the previous object.
            GameObject btn = null;
            foreach (string path in FuryBallPath.EDGE_PATH)
            {
                if (btn == null)
                {
                    btn = GameObject.Find(path);
                }
                else
                {
                    Transform p = btn.transform.FindChild(path);
                    if (p != null)
                    {
                        btn = p.gameObject;
                    }
                    else
                    {
                        // A missing child stops the walk, and the deepest object reached so far is
                        // the one deactivated below.
                        break;
                    }
                }

            }

            if (btn != null)
            {
                btn.SetActive(false);
            }

            if (_hideEnergyMask)
            {
                // The energy mask walk starts again from nothing and follows the same rules with
                // ENERGY_MASK_PATH.
                btn = null;
                foreach (string path in FuryBallPath.ENERGY_MASK_PATH)
                {
                    if (btn == null)
                    {
                        btn = GameObject.Find(path);
                    }
                    else
                    {
                        Transform p = btn.transform.FindChild(path);
                        if (p != null)
                        {
                            btn = p.gameObject;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (btn != null)
                {
                    btn.SetActive(false);
                }
            }


            // Finish is reported even when neither object was found.
            GameManager.getInstance().introductionManager.OnActionFinished(this);
        }
	}
}
