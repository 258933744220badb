/*
 * Spawns the "FX/shoot" prefab at a position and requests removal from the effect manager only
 * once that instance has been destroyed. If the instance still exists when the effect is torn
 * down, onDestoryed destroys it.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    public class fireSmokeEffect : IGameEfx
    {
        Transform rfx;
        public fireSmokeEffect(Vector3 postion)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/shoot");
            rfx.position = postion;
        }

        public override void onEffect()
        {
            if (rfx == null)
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
