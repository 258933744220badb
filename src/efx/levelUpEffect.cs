/*
 * Spawns the "FX/levelup" prefab at a position and requests removal once the instance is destroyed
 * or has no child objects left. onDestoryed destroys the instance, so a childless one is cleaned
 * up at removal.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    public class levelUpEffect : IGameEfx
    {
        Transform rfx;
        public levelUpEffect(Vector3 pos)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/levelup");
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
