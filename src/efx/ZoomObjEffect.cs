/*
 * Pops a transform in by shrinking it on x and y from a starting scale down to 1, optionally
 * re-parenting it and copying the parent's layer. It stays hidden through an initial delay. Then,
 * about 30 times a second, it closes 30% of the remaining gap to 1, and it requests removal once
 * the gap is at most 0.001. onDestoryed destroys the object only when isSelfDestory was set.
 */
using UnityEngine;
using model;

namespace efx
{
    public class ZoomObjEffect : IGameEfx
    {
        const float TOTAL_TIME = 2; 
        Transform target;
        float lastTime;
        float startTime;
        float scaleSize;
        float targetSize;
        bool effect = true;
        bool isSelfDestory;
        float delay;
        public ZoomObjEffect(GameObject parent, Transform target, bool isSelfDestory, float scaleSize, float delay)
        {
            targetSize = 1;
            this.target = target;
            if (parent != null)
            {
                this.target.parent = parent.transform;
                target.gameObject.layer = parent.layer;
            }
            startTime = Time.time;
            this.scaleSize = scaleSize;
            target.transform.localScale = new Vector3(scaleSize, scaleSize, 1);
            this.isSelfDestory = isSelfDestory;
            this.delay = delay;
            target.renderer.enabled = false;
        }

        public Transform getTarget() {
            return target;
        }

        public override void onEffect()
        {
            if (target == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }

            // lastTime is kept current during the delay, so the first step comes about 1/30 s
            // after the delay ends.
            if (Time.time - startTime < delay)
            {
                lastTime = Time.time;
                return;
            }
            

            if (Time.time - lastTime > 1.0f/30)
            {
                    // A starting scale at or below 1.001 goes straight to removal, and the
                    // renderer is not enabled by this effect.
                    if (scaleSize - targetSize > 0.001f)
                    {
                        lastTime = Time.time;
                        if(target.renderer.enabled==false)
                                target.renderer.enabled = true;
                        // Starting at 2, the scale goes 1.7, 1.49, 1.343 and so on, with the gap
                        // multiplied by 0.7 at each step.
                        float delta = (scaleSize - targetSize) * 0.3f;
                        scaleSize -= delta;
                        target.localScale = new Vector3(scaleSize, scaleSize, 1);
                    }
                    else {
                        lastTime = Time.time;
                        GameManager.getInstance().getEfxManager().removeEfx(this);
                    }
            }

        }

        public override void onDestoryed()
        {
            if (target != null && isSelfDestory)
            {
                Object.Destroy(target.gameObject);
            }
        }
    }
}
