/*
 * Shows the boss warning prefab, taken from the pool at PATH, one unit in front of the main
 * camera. Each frame it compares the time elapsed since construction with SHOW_TIME and, once that
 * is exceeded, asks the EfxManager to remove it. On destruction the prefab goes back to the pool
 * and onOver runs. Unlike PopLabelEffect, the constructor does not register itself with the
 * manager.
 */
using System;
using UnityEngine;
using model;
using utils;

namespace efx
{
    /// <summary>
    /// Warns that the stage boss is coming: the warning shows for SHOW_TIME seconds in front of
    /// the main camera, then onOver runs.
    /// </summary>
    public class MeetBossEffect : IGameEfx
    {
        private const string PATH = "FX/meetboss";
        private const float SHOW_TIME = 2f;

        private Transform rfx;
        private Action onOver;
        private float startTime;

        public MeetBossEffect(Action onOver)
        {
            this.onOver = onOver;
            startTime = Time.time;
            rfx = TransformUtil.getInstance().loadTransform(PATH);
            if (rfx != null && Camera.main != null)
            {
                rfx.parent = Camera.main.transform;
                // Parented to the camera, a local z of 1 places the warning just ahead of the
                // lens, so it follows any camera movement.
                rfx.localPosition = new Vector3(0, 0, 1);
            }
        }

        public override void onEffect()
        {
            if (Time.time - startTime > SHOW_TIME)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                TransformUtil.getInstance().poolGameObject(rfx, PATH);
                // Nulling the field keeps a second onDestoryed call from pooling the same
                // transform twice.
                rfx = null;
            }
            if (onOver != null)
            {
                onOver();
            }
        }
    }
}
