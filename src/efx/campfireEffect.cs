/*
 * Attaches one "efx/fire" instance to a target at each given world position, parenting them to the
 * target so they move with it. The effect asks for removal once the target has been destroyed, and
 * onDestoryed destroys any fire instances still present.
 */
using UnityEngine;
using utils;
namespace efx
{
    public class campfireEffect : IGameEfx
    {
        Transform[] rfx;
        Transform target;
        public campfireEffect(Transform target,Vector3[] posGroup)
        {
            this.target = target;
            rfx = new Transform[posGroup.Length];
            for (int i = 0; i < rfx.Length; i++)
            {
                rfx[i] = TransformUtil.getInstance().loadTransform("efx/fire");
                // The world position is set before parenting, so each fire keeps its offset from
                // the target as it stands at construction.
                rfx[i].position =posGroup[i];
                rfx[i].parent = target;
            }
        }

        public override void onEffect()
        {
            if (target == null)
            {
                model.GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                for (int i = 0;i < rfx.Length;i++)
                {
                    // Entries may already be destroyed along with target, so a destroyed element
                    // is skipped here.
                    if (rfx[i] != null)
                        Object.Destroy(rfx[i].gameObject);
                }
            }
        }
    }
}
