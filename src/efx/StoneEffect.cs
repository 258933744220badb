/*
 * Spawns the stone-dust prefab at pos and waits each frame until the instance has no children
 * left, then asks the EfxManager to remove it.
 */
using UnityEngine;
using model;
using utils;

namespace efx
{
    /// <summary>
    /// The dust of a stone hitting the ground at pos.
    /// </summary>
    public class StoneEffect : IGameEfx
    {
        Transform rfx;
        public StoneEffect(Vector3 pos)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/stone");
            if (rfx != null)
            {
                rfx.position = pos;
            }
        }

        public override void onEffect()
        {
            // An empty child list is treated as the dust having finished.
            if (rfx == null || rfx.childCount == 0)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                // The instance is destroyed here, not returned to a pool.
                Object.Destroy(rfx.gameObject);
            }
        }
    }
}
