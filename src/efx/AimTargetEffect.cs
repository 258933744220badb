/*
 * Shows a pulsing aim marker over a target transform for about one second. The constructor builds
 * an aimCross object holding a cross icon and a ring icon. The object sits at a fixed offset from
 * the target and is rotated 225 degrees about Y and 45 degrees about X. onEffect keeps the marker
 * on the target and pulses the ring. It removes the effect from the effect manager once the target
 * is gone or the time is up, and onDestoryed destroys the marker object.
 */
using model;
using UnityEngine;
using utils;

namespace efx
{
    /// <summary>
    /// 选中瞄准特效
    /// </summary>
    public	class AimTargetEffect	:	IGameEfx
    {
        /// <summary>
        /// Seconds from the first onEffect call until the effect removes itself.
        /// </summary>
        private const float TILL_TIME = 1f;

        private Transform target;
        private GameObject selEfx;
        private Transform iconRound;
        private GameObject descLabel;
        /// <summary>
        /// Construction time; onEffect does nothing beyond setting startTime until more than
        /// 0.033333335 seconds have passed since it.
        /// </summary>
        private float lastTime;
        /// <summary>
        /// Holds -1 until the first onEffect call stamps it.
        /// </summary>
        private float startTime;
        private float scaleSize;
        private Vector3 movePos;
        private bool effect = true;

        public AimTargetEffect(Transform oneffect)
        {
            target = oneffect;  //参照对象
            if (target == null)
            {
                // With no target nothing is built and lastTime stays 0, so an onEffect call after
                // 0.033333335 seconds of game time sees the null target and removes the effect.
                return;
            }

            //敌方偏移坐标
            Vector3 eMovePos = new Vector3(-1f, -1f, -1f);
            movePos = new Vector3(-1f, 1.414f, -1f);

            selEfx = new GameObject();

            selEfx.transform.localScale = new Vector3(3f, 1f, 3f);

            selEfx.transform.position = target.position + movePos;
            selEfx.transform.localRotation = Quaternion.AngleAxis(0f, new Vector3(1f, 0f, 0f));
            // The final rotation combines a 45-degree tilt about X with a 225-degree turn about Y.
            selEfx.transform.localRotation = Quaternion.AngleAxis(225f, new Vector3(0f, 1f, 0f)) * Quaternion.AngleAxis(45, new Vector3(1f, 0f, 0f));

            selEfx.name = "aimCross";

            Transform effect = TransformUtil.getInstance().loadTransform("prefabs/icon");
            effect.parent = selEfx.transform;
            effect.localScale = new Vector3(1f, 1f, 1f);
            effect.localPosition = new Vector3(0f, 0f, 0f);
            effect.renderer.sharedMaterial = ((GameManager)GameManager.getInstance()).getMaterialManager().getShareMat("prefabs/iconM", "icon/aimCross");
            effect.localRotation = Quaternion.AngleAxis(0f, new Vector3(1f, 0f, 0f));

            // Kept in a field because onEffect rescales only this ring.
            iconRound = TransformUtil.getInstance().loadTransform("prefabs/icon");
            iconRound.parent = selEfx.transform;
            iconRound.localScale = new Vector3(1f, 1f, 1f);
            iconRound.localPosition = new Vector3(0f, 0f, 0f);
            iconRound.renderer.sharedMaterial = GameManager.getInstance().getMaterialManager().getShareMat("prefabs/iconM", "icon/aimRound");
            iconRound.localRotation = Quaternion.AngleAxis(0f, new Vector3(1f, 0f, 0f));

            lastTime = Time.time;
            startTime = -1f;
            scaleSize = 1f;
        }

        public Transform getTarget()
        {
            return target;
        }

        public override void onEffect()
        {
            if (startTime <= 0)
            {
                startTime = Time.time;
            }

            if (Time.time - lastTime > 0.033333335f)
            {
                // target == null also catches a destroyed target, because Unity objects compare
                // equal to null after destruction.
                if (target == null || Time.time - startTime > TILL_TIME)
                {
                    GameManager.getInstance().getEfxManager().removeEfx(this);
                    return;
                }

                // Follows the target on every tick at the same offset.
                selEfx.transform.position = target.position + movePos;

                // PingPong returns 0 to 0.1, giving scales from 1 to 1.3; at Time.time 0.25 it
                // returns 0.05, so the ring is 1.15 on x and z.
                scaleSize = Mathf.PingPong(Time.time, 0.1f) * 3 + 1f;
                iconRound.localScale = new Vector3(scaleSize, 1f, scaleSize);
            }
        }

        public override void onDestoryed()
        {
            if (selEfx != null)
            {
                // Destroying the root also removes both icon children.
                GameObject.Destroy(selEfx.gameObject);
            }
        }
    }
}
