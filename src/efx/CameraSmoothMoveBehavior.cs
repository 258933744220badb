/*
 * Zooms the main orthographic camera toward a target size and slides it across the view plane
 * toward a target position, one step per onEffect call, then runs an optional callback and
 * unregisters. The constructor records the starting direction and size gap and removes every
 * CameraScaleEfx from the efx manager. Each step closes a fifth of the size gap and moves the
 * camera a fixed distance. It stops after 60 steps or once both goals are met.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    public class CameraSmoothMoveBehavior : IGameEfx
    {
        UnityEngine.Vector3 endPos;
        float moveSpeed;
        System.Action cameraSmoothMoveOver;
        GlobalListener globalListener;

        float orthTo;

        bool farawayEnough;
        bool testCollide;

        public CameraSmoothMoveBehavior(Vector3 target, float moveSpeed, float ortho_to, System.Action cameraSmoothMoveOver = null, bool forceSetEnd = false)
        {
            endPos = target;
            this.moveSpeed = moveSpeed * 0.4f;
            this.orthTo = ortho_to;
            this.cameraSmoothMoveOver = cameraSmoothMoveOver;
            CameraMoveUtils.recalculateRect();

            testCollide = false;
            // Removes the offset's component along the camera's forward axis, so only movement
            // across the view plane counts.
            var dist = endPos - Camera.main.transform.position;
            var planarDist = Camera.main.transform.forward * Vector3.Dot(Camera.main.transform.forward, dist);
            dist -= planarDist;
            orgMoveDir = dist;
            // Limits the effect to 60 onEffect calls.
            turnLeft = 60;
            orgOrthSize = Camera.main.orthographicSize;
            var efxs = GameManager.getInstance().getEfxManager().getEffects();
            this.forceSetEnd = forceSetEnd;
            if (efxs != null)
            {
                foreach (var e in efxs)
                {
                    if (e is CameraScaleEfx)
                    {
                        GameManager.getInstance().getEfxManager().removeEfx(e);
                    }
                }
            }
            // The sign of the starting size gap fixes the zoom direction. onEffect ends as soon as
            // the gap changes sign or reaches 0, so a gap that starts at 0 ends the effect on its
            // first call.
            orgDelta = Camera.main.orthographicSize - orthTo;
        }

        private const float ORTHO_MIN = 0.028f;
        private const float COEF = 0.2f;
        Vector3 orgMoveDir;
        private int turnLeft;
        private float orgOrthSize;
        private bool forceSetEnd;
        private float orgDelta;

        public override void onEffect()
        {
            Vector3 pos = Camera.main.transform.position;
            Vector3 dist = endPos - pos;
            Vector3 distz = Camera.main.transform.forward * Vector3.Dot(Camera.main.transform.forward, dist);
            dist -= distz;
            float ort = Camera.main.orthographicSize;
            turnLeft--;

            float dOrtho = COEF * (ort - orthTo);
            if (orgDelta * dOrtho <= 0)
            {
                EndMove();
                return;
            }

            
            // Replaces steps smaller than ORTHO_MIN, which happen when the gap is under 0.14. A
            // gap under 0.028 gets a full 0.028 step, which crosses the target, and the sign check
            // then ends the effect. Any other gap is taken whole, landing exactly on the target.
            if ( Mathf.Abs(dOrtho) < ORTHO_MIN)
            {
                if (Mathf.Abs(ort - orthTo) < ORTHO_MIN)
                {
                    dOrtho = ort - orthTo > 0 ? ORTHO_MIN : -ORTHO_MIN;
                }
                else
                {
                    dOrtho = ort - orthTo;
                }
            }
            
            
            Camera.main.orthographicSize -= dOrtho;

            CameraMoveUtils.recalculateRect();
            CameraMoveUtils.adjustCamera(0f);

            // Steps moveSpeed, 0.4 of the given speed, per call, clipped to the remaining
            // distance.
            Vector3 moveOffset =dist.normalized*moveSpeed;
            if (moveOffset.magnitude > dist.magnitude)
            {
                moveOffset = dist;
            }
            Camera.main.transform.Translate(moveOffset, Space.World);

            // && binds tighter than ||. The effect stops when steps run out, or when the step no
            // longer points along the original direction (a zero step on arrival counts) while the
            // size is within ORTHO_MIN of the target.
            if (turnLeft <= 0 || Vector3.Dot(moveOffset, orgMoveDir) <= 0 && Mathf.Abs(Camera.main.orthographicSize - orthTo) < ORTHO_MIN)
            {
                EndMove();
            }
        }

        /// <summary>
        /// The callback runs before the optional snap, so it sees the unsnapped camera. forceSetEnd
        /// then sets the full target position, forward component included, and the exact size.
        /// </summary>
        private void EndMove()
        {
            if (cameraSmoothMoveOver != null)
            {
                cameraSmoothMoveOver();
            }

            if (forceSetEnd)
            {
                Camera.main.transform.position = endPos;
                Camera.main.orthographicSize = orthTo;
            }
            GameManager.getInstance().getEfxManager().removeEfx(this);
        }

        public override void onDestoryed()
        {

        }
    }
}
