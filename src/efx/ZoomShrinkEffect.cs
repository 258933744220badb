/*
 * Scales an object linearly from its original local scale up to a uniform maxZoom during the first
 * zoomPercent of totalTime, then linearly back down for the rest. Once totalTime has passed, it
 * snaps the object to the original scale and requests removal.
 */
using UnityEngine;
using model;
namespace efx
{
    public class ZoomShrinkEffect : IGameEfx
    {
        float zoomPercent;
        //放大所占时间的比例
        float totalTime;
        //总共需要的时间
        Vector3 maxZoom;
        //缩放的最大值
        GameObject owner;
        Vector3 zoomSpeed;
        Vector3 shrinkSpeed;
        Vector3 currentScl;
        Vector3 orgZoom;
        float startTime;

        public ZoomShrinkEffect(float zoomPercent, float totalTime, float maxZoom, GameObject owner)
        {
            this.zoomPercent = zoomPercent;
            this.totalTime = totalTime;
            this.maxZoom = new Vector3(maxZoom, maxZoom, maxZoom);
            this.owner = owner;
            orgZoom = owner.transform.localScale;
            float zoomTime = totalTime * zoomPercent;
            zoomSpeed = (this.maxZoom - owner.transform.localScale) / (Mathf.Abs(zoomTime) + 0.01f);
            shrinkSpeed = (owner.transform.localScale - this.maxZoom) / (Mathf.Abs(totalTime - zoomTime) + 0.01f);

            startTime = Time.time;
        }

        public override void onEffect()
        {
            // Because of the +0.01 below, rate never quite reaches 1, so this final snap is what
            // restores the exact original scale.
            if (Time.time - startTime >= totalTime)
            {
                owner.transform.localScale = orgZoom;
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }

            if ((Time.time - startTime) < zoomPercent * totalTime)
            {
                // The +0.01 keeps the division finite when a phase has zero length; with totalTime
                // 1 and zoomPercent 0.4, t = 0.2 gives rate 0.2/0.41 ≈ 0.49.
                float rate = (Time.time - startTime) / (zoomPercent * totalTime + 0.01f);
                currentScl = (1f - rate) * orgZoom + rate * maxZoom;
                owner.transform.localScale = currentScl;
            }
            else
            {
                float rate = (Time.time - startTime - zoomPercent * totalTime) / ((1f - zoomPercent) * totalTime + 0.01f);
                currentScl = (1f - rate) * maxZoom + rate * orgZoom;
                owner.transform.localScale = currentScl;
            }
        }

        public override void onDestoryed()
        {

        }
    }
}
