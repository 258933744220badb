/*
 * Spawns the "FX/bombman" prefab at a position and requests removal once the instance is destroyed
 * or has no child objects left. onDestoryed destroys the instance, so a childless one is cleaned
 * up at removal.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    public class bombManEffect : IGameEfx
    {
        Transform rfx;
        public bombManEffect(Vector3 pos)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/bombman");
            rfx.position = pos;
        }

        public override void onEffect()
        {
            if (rfx == null || rfx.childCount == 0)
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
