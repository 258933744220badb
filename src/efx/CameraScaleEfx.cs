/*
 * Zooms the main orthographic camera toward a target size by a fixed 0.04 per frame, snapping to
 * the target and removing itself on overshoot. After each step it recomputes the camera bounds and
 * re-adjusts the camera.
 */
using UnityEngine;
using model;

namespace efx{
    public class CameraScaleEfx : IGameEfx
    {
        private const float COEF = 0.8f;
        private const float SPEED = 0.05f;

        private float targetSize;
        private int dir;

        public CameraScaleEfx(float targetSize)
        {
            this.targetSize = targetSize;
            // A target equal to the current size takes dir 1: the size moves one step up, then
            // snaps back to the target.
            if (Camera.main.orthographicSize > targetSize)
            {
                dir = -1;

            }
            else
            {
                dir = 1;
            }
        }

        public override void onEffect()
        {
            // The step is SPEED times COEF, which is 0.04, so going from 5 to 4 takes about 25
            // frames.
            Camera.main.orthographicSize += dir * SPEED * COEF;
            if (dir > 0 && Camera.main.orthographicSize > targetSize)
            {
                Camera.main.orthographicSize = targetSize;
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
            else if (dir < 0 && Camera.main.orthographicSize < targetSize)
            {
                Camera.main.orthographicSize = targetSize;
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }

            utils.CameraMoveUtils.recalculateRect();
            utils.CameraMoveUtils.adjustCamera(0);
        }

        public override void onDestoryed()
        {
        }
    }
}
