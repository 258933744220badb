/*
 * Plays a one-shot hit effect by spawning the "FX/be attack" prefab at a position and keeping an
 * owner transform that callers can read back. onEffect requests removal once the instance is gone
 * or has no children left, and onDestoryed destroys what remains.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    public class BeHitEffect : IGameEfx
    {
        Transform rfx;
        Transform owner;
        public BeHitEffect(Vector3 pos, Transform owner)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/be attack");
            rfx.position = pos;
            this.owner = owner;
        }

        public Transform getOwner()
        {
            return owner;
        }

        public override void onEffect()
        { 
            if(rfx==null || rfx.childCount==0)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        /// <summary>
        /// Returns true only after the spawned instance has been destroyed; a childless instance
        /// still counts as running here, even though onEffect already asks for its removal.
        /// </summary>
        public bool isOver() { 
            if(rfx==null) {
                return true;
            }
            return false;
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
