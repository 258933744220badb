/*
 * Prepares floating text and number labels ahead of a fight. CacheLabels, called when a scene
 * switch finishes, loads 20 instances of each of four label prefabs, runs Init on their
 * LabelMotionController and hands each back to TransformUtil's pool under its own path. clearCache
 * asks TransformUtil to drop the cached entries for the content, crit and color label paths.
 */
using UnityEngine;
using utils;

namespace COTK.Controllers
{
    public class StatusLabelCacher
    {
        public static void clearCache()
        {
            TransformUtil.getInstance().clearCache("prefabs/contentLabel");
            TransformUtil.getInstance().clearCache("prefabs/critNumLabel");
            TransformUtil.getInstance().clearCache("prefabs/colorNumLabel");
        }
        
        public static void CacheLabels()
        {
            // Each instance is loaded, initialised if it has a LabelMotionController, then pooled
            // under the same path; 4 loops of 20 make 80 objects.
            for (int i = 0; i < 20; i++)
            {
                Transform trans = TransformUtil.getInstance().loadTransform("prefabs/contentLabel");
                if (trans != null)
                {
                    LabelMotionController lmc = trans.GetComponent<LabelMotionController>();
                    if (lmc != null)
                    {
                        lmc.Init();
                    }
                }

                TransformUtil.getInstance().poolGameObject(trans, "prefabs/contentLabel");
            }

            for (int i = 0; i < 20; i++)
            {
                Transform trans = TransformUtil.getInstance().loadTransform("prefabs/critNumLabel");
                if (trans != null)
                {
                    LabelMotionController lmc = trans.GetComponent<LabelMotionController>();
                    if (lmc != null)
                    {
                        lmc.Init();
                    }
                }

                TransformUtil.getInstance().poolGameObject(trans, "prefabs/critNumLabel");
            }

            for (int i = 0; i < 20; i++)
            {
                Transform trans = TransformUtil.getInstance().loadTransform("prefabs/colorNumLabel");
                if (trans != null)
                {
                    LabelMotionController lmc = trans.GetComponent<LabelMotionController>();
                    if (lmc != null)
                    {
                        lmc.Init();
                    }
                }

                TransformUtil.getInstance().poolGameObject(trans, "prefabs/colorNumLabel");
            }

            for (int i = 0; i < 20; i++)
            {
                // The fourth path, skill number labels, is filled the same way.
                Transform trans = TransformUtil.getInstance().loadTransform("prefabs/skillNumLabel");
                if (trans != null)
                {
                    LabelMotionController lmc = trans.GetComponent<LabelMotionController>();
                    if (lmc != null)
                    {
                        lmc.Init();
                    }
                }

                TransformUtil.getInstance().poolGameObject(trans, "prefabs/skillNumLabel");
            }
        }
    }
}
