/*
 * Spawns the "FX/bomb" prefab at a position and requests removal once the instance is destroyed or
 * has no child objects left. onDestoryed destroys the instance, so a childless one is cleaned up
 * at removal.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    public class bombEffect : IGameEfx
    {
        Transform rfx;
        public bombEffect(Vector3 pos)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/bomb");
            rfx.position = pos;
        }

        public override void onEffect()
        {
            if (rfx == null ||rfx.childCount==0)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                Object.Destroy(rfx.gameObject);
            }
        }
    }
}
