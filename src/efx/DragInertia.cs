/*
 * Continues camera movement after a drag, with decelerating speed. Each tick, the speed passes
 * through CameraMoveUtils.cutSpeed and adjustCameraPos, then loses accAmount/30 along its current
 * direction. The effect removes itself once the speed no longer points along the original drag
 * direction.
 */
using UnityEngine;
using model;

namespace efx{
    public class DragInertia : IGameEfx
    {
        protected Vector3 curSpeed;
        protected Vector3 orgSpeed;

        protected Vector3 acc;
        protected float accAmount;

        public DragInertia(Vector3 speed, float acc)
        {
            this.orgSpeed = speed;
            this.curSpeed = speed;
            this.acc = -orgSpeed.normalized * acc;
            this.accAmount = acc;
        }

        public override void onEffect()
        {
            if (Camera.main != null && Camera.main.transform != null)
            {
                Vector3 cameraPos = Camera.main.transform.position;

                //到最后speed点乘orgSpeed <= 0时，移除该操作
                if (Vector3.Dot(curSpeed, orgSpeed) <= 0)
                {
                    GameManager.getInstance().getEfxManager().removeEfx(this);
                    return;
                }

                curSpeed = utils.CameraMoveUtils.cutSpeed(curSpeed);

                curSpeed = utils.CameraMoveUtils.adjustCameraPos(cameraPos, curSpeed, false);

                acc = -curSpeed.normalized * accAmount;

                // This is a fixed 1/30 s step regardless of frame rate: speed 3 with acc 6 drops
                // by 0.2 per tick, so it stops after about 15 ticks.
                curSpeed += acc * (1.0f / 30);
            }
        }

        public override void onDestoryed()
        {
        }
    }}
