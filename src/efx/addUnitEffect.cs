/*
 * Spawns the "FX/addUnit" prefab offset by (1, -√2, 1) from a target's position and requests
 * removal once that instance has been destroyed. If the instance still exists when the effect is
 * torn down, onDestoryed destroys it.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    public class addUnitEffect : IGameEfx
    {
        Transform rfx;
        public addUnitEffect(Transform target)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/addUnit");
            Vector3 modifyVec = new Vector3(1, -Mathf.Sqrt(2), 1);
            rfx.position = target.position+modifyVec;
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
