/*
 * Attaches an "efx/Flame" instance to a target at its position so it follows the target. Removal
 * is requested once the target is destroyed or its game object is inactive, and the flame is then
 * destroyed.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    public class fireballEffect : IGameEfx
    {
        Transform rfx;
        Transform target;
        public fireballEffect(Transform target)
        {
            this.target = target;
            rfx = TransformUtil.getInstance().loadTransform("efx/Flame");
            rfx.transform.position = target.position;
            rfx.transform.parent = target;
        }

        public override void onEffect()
        {
            if (target == null ||target.gameObject.active==false)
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
