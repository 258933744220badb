/*
 * Spawns a one-shot effect prefab, "FX/destory2" by default, at a target's position and waits for
 * that instance to be destroyed. When it is, onEffect requests removal from the effect manager and
 * then calls the optional splashOver callback.
 */
using UnityEngine;
using utils;
using model;
namespace efx
{
    public class SplashEffect : IGameEfx
    {
        Transform rfx;
        OnSplashedOver splashOver;
        public SplashEffect(Transform target, OnSplashedOver splashOver=null,string efxName="FX/destory2")
        {
            rfx = TransformUtil.getInstance().loadTransform(efxName);
            rfx.transform.position = target.position;
            this.splashOver = splashOver;
        }

        public override void onEffect()
        {
            if (rfx == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                if (splashOver != null)
                {
                    splashOver();
                }
            }
        }

        public override void onDestoryed()
        {

        }
    }
}
