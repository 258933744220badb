/*
 * Flashes a renderer's _RimColor toward white when it is hit, then restores it. Twinkle starts a
 * ping-pong tween and schedules endTwinkle after the given time, and calls made while a flash runs
 * are ignored. endTwinkle puts back the original color only when waitCount is zero; otherwise it
 * decrements waitCount.
 */
using UnityEngine;

namespace efx{
    public class BeAttackTrink : MonoBehaviour
    {
        private bool outed = true;
        private Color initCol;
        private TweenRimColor tween;
        private bool isInit;

        private int waitCount;
        private bool inTwinkleState;

        void Update()
        {
        }

        public void Twinkle(float time)
        {
            if (inTwinkleState)
            {
                return;
            }
            if (!outed)
            {
                waitCount++;
            }
            // Setup runs once: the original rim color and the tween duration come from the first
            // call, so later time values change only the endTwinkle delay.
            if (!isInit)
            {
                initCol = GetComponent<Renderer>().material.GetColor("_RimColor");
                tween = gameObject.GetComponent<TweenRimColor>();
                if (tween == null)
                {
                    tween = gameObject.AddComponent<TweenRimColor>();
                }
                tween.method = UITweener.Method.BounceIn;
                tween.style = UITweener.Style.PingPong;
                tween.duration = time;
                isInit = true;
            }
            tween.from = initCol;
            tween.to = Color.white;
            tween.ResetToBeginning();
            tween.Play();
            inTwinkleState = true;
            outed = false;
            Invoke("endTwinkle", time);
        }

        private void endTwinkle()
        {
            inTwinkleState = false;
            if (tween != null)
            {
                if (waitCount == 0)
                {
                    outed = true;
                    // Both ends are set to the original color, so a tween that keeps ping-ponging
                    // afterwards holds that color.
                    tween.from = initCol;
                    tween.to = initCol;
                    GetComponent<Renderer>().material.SetColor("_RimColor", initCol);
                }
                else
                {
                    waitCount--;
                }
            }
        }
    }
}
