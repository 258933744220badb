/*
 * Lazily created singleton that counts nested requests to block mouse and touch input on the UI
 * camera found by tag. Each push turns input off and adds one. Each pop subtracts one, and input
 * returns only when the count reaches zero, so two pushes need two pops.
 */
using UnityEngine;
using COTK.Game;

namespace CYMEZO.Managers
{
    public class CameraManager
    {
        private CameraManager(){}

        static CameraManager INSTANCE = null;

        public static CameraManager GetInstance()
        {
            if (INSTANCE == null)
            {
                INSTANCE = new CameraManager();
            }
            return INSTANCE;
        }

        private int count = 0;

        public int GetCameraPauseCount()
        {
            return count;
        }

        private UICamera uiCamera;

        private UICamera GetUICamera()
        {
            if (uiCamera == null)
            {
                // Cached after the first lookup; the tag search runs again only while nothing is
                // cached.
                uiCamera = GameObject.FindWithTag(TagConstants.UICAM_TAG).GetComponent<UICamera>();
            }
            return uiCamera;
        }

        public void PushTouchDisable()
        {
            UICamera c = GetUICamera();
            if (c != null)
            {
                c.useMouse = false;
                c.useTouch = false;
            }
            count++;
        }

        public void PopTouchDisable()
        {
            count--;
            if (count <= 0)
            {
                // Extra pops are clamped so the count stays at zero instead of going negative.
                count = 0;
                UICamera c = GetUICamera();
                if (c != null)
                {
                    c.useMouse = true;
                    c.useTouch = true;
                }
            }
        }
    }
}
