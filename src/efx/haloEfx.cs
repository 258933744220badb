/*
 * Spins a transform by one degree about its local y axis on every onEffect call. It never requests
 * its own removal and leaves the transform untouched when torn down.
 */
using UnityEngine;

namespace efx
{
    public class haloEfx : IGameEfx
    {
        Transform toRender;
        public haloEfx(Transform toRender)
        {
            this.toRender = toRender;
        }

        public override void onEffect()
        {
            if (toRender != null)
            {
                toRender.Rotate(new Vector3(0, 1, 0));
            }
        }

        public override void onDestoryed()
        {
        }
    }
}
