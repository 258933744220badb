/*
 * Grows the base class's start-to-end sprite quad lengthwise over time while the inherited frame
 * animation keeps running on it.
 */
using UnityEngine;
using utils;
namespace efx
{
    //image伸长的动画
    public class ExtrudeAnimeEffect : GeneralAnimeEffect
    {
        protected float speed;//伸长速度
        protected float originTime;//记录初始时间

        public ExtrudeAnimeEffect(float extrudeSpeed, string texPath, int width, int height, int count
            , Vector3 startPosition, Vector3 endPosition, float size, OnFrame[] callbacks) : base(texPath,width, height
            , count, startPosition, endPosition, size, callbacks)
        {
            this.speed = extrudeSpeed;
            this.originTime = Time.time;
            // The base constructor left scale z at 1; zeroing it makes the quad start with no
            // length.
            target.localScale = new Vector3(1, 1, 0);
           
        }

        public override void onEffect()
        {
            //伸长动画
            float extrudeScale = speed * (Time.time - originTime);
            // Scale z grows linearly with no cap: with speed 2 the quad reaches the end point
            // after 0.5 s (z = 1) and keeps extending past it.
            target.localScale = new Vector3(1, 1, extrudeScale);
            //回调
            base.onEffect();
        }
       
        
    }
}
