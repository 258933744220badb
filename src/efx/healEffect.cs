/*
 * Attaches an "efx/Ice" instance to a target at its position so it moves with the target. Removal
 * is requested once the target is destroyed or inactive, and the instance is destroyed when the
 * effect is torn down.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    public class healEffect : IGameEfx
    {
        Transform rfx;
        Transform target;
        public healEffect(Transform target)
        {
            this.target = target;
            rfx = TransformUtil.getInstance().loadTransform("efx/Ice");
            rfx.transform.position = target.position;
            rfx.transform.parent = target;
        }

        public override void onEffect()
        {
            if (target==null||target.gameObject.active==false)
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
