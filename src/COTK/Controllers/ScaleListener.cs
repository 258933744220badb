/*
 * Zooms the main camera by changing its orthographicSize by the device's scale amount whenever the
 * device reports scaling. Each step is limited relative to frame time, and the size is clamped to
 * the CameraMoveUtils bounds. CameraMoveUtils then recomputes its rect and readjusts the camera.
 */
using model;
using utils;
using UnityEngine;

namespace COTK.Controllers
{
    public class ScaleListener : IMouseListener
    {
        protected const float MAX_STEP = 0.1f;

        public ScaleListener()
        {

        }

        public void onDown(Vector2 clickPoint, Vector3 hitPoint)
        {

        }

        public void onRelease(Vector2 clickPoint, Vector3 hitPoint)
        {

        }

        public bool isActive(RaycastHit[] hits)
        {
            // Active only while the device reports a nonzero scale.
            return GameManager.getInstance().getDevice().isScaled() != 0;
        }

        protected void adjustCameraPos()
        {
        }

        public virtual bool updateMouse(Vector2 mousePoint, Vector3 hitPoint)
        {
            IDevice device = GameManager.getInstance().getDevice();
            float scaleSize = device.scaleSize();

            if (scaleSize != 0)
            {
                float oldsize = ((Camera)(Camera.main)).camera.orthographicSize;

                // 调整到匹配的帧率
                float factor = Mathf.Min(Time.deltaTime / 0.033333335f, 2f);
                // The limit grows with frame time, capped at a factor of 2: deltaTime 0.05 gives
                // factor 1.5, so a scale of 0.4 is clipped to 0.15 and a size of 5 becomes 4.85.
                scaleSize = Mathf.Clamp(scaleSize, -MAX_STEP * factor, MAX_STEP * factor);

                ((Camera)(Camera.main)).camera.orthographicSize -= scaleSize;

                ((Camera)(Camera.main)).camera.orthographicSize = Mathf.Max(CameraMoveUtils.MIN_SIZE, ((Camera)(Camera.main)).camera.orthographicSize);
                ((Camera)(Camera.main)).camera.orthographicSize = Mathf.Min(CameraMoveUtils.MAX_SIZE, ((Camera)(Camera.main)).camera.orthographicSize);

                // Rect and position are refreshed after the size has been clamped to the range
                // MIN_SIZE to MAX_SIZE.
                CameraMoveUtils.recalculateRect();
                CameraMoveUtils.adjustCamera(0f);
            }

            return true; // 激活
        }

        public void onGameEvent(GameEvent evt)
        {

        }

        public bool isTarget(Transform t)
        {
            return false;
        }
    }
}
