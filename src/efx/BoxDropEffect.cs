/*
 * An effect that spawns the FX/baoxiang model under a new parent and holds it in place for two
 * seconds. It then moves the model a fixed step on each onEffect call toward a fixed world
 * position. On arrival it runs the callback, destroys the object and unregisters itself from the
 * efx manager.
 */
using model;
using UnityEngine;
using utils;

namespace efx
{
    public class BoxDropEffect : IGameEfx
    {
        private readonly static Vector3 TARGET_POS = new Vector3(1.16f, 1.31f, 0);

        private readonly static float RESERVE_TIME = 2.0f;

        private readonly static float MOVE_SPEED = 0.04f;

        private float moveTime;

        private System.Action callBack;

        private Transform boxParentTrans;

        private bool moveOver;

        public BoxDropEffect(Vector3 startPos, System.Action callBack = null)
        {
            // moveTime is the earliest time movement may begin, RESERVE_TIME after construction.
            moveTime = Time.time + RESERVE_TIME;
            this.callBack = callBack;
            GameObject boxParentObj = new GameObject();
            Transform boxTrans = TransformUtil.getInstance().loadTransform("FX/baoxiang");
            // Stops the model's animation from starting on its own.
            boxTrans.animation.playAutomatically = false;
            boxTrans.parent = boxParentObj.transform;
            boxTrans.localPosition = Vector3.zero;

            this.boxParentTrans = boxParentObj.transform;
            boxParentTrans.position = startPos + new Vector3(0f, .15f, 0f);
            boxParentTrans.localScale = Vector3.one * 0.6f;
            moveOver = false;
        }

        public override void onEffect()
        {
            if (Time.time > moveTime && !moveOver)
            {
                Vector3 delta = TARGET_POS - boxParentTrans.position;
                // Moves MOVE_SPEED units per call, not per second, so a distance of 1 takes about
                // 25 calls. The last step is clipped to the remaining distance and ends the move.
                Vector3 move = delta.normalized * MOVE_SPEED;
                if (move.magnitude > delta.magnitude)
                {
                    move = delta;
                    moveOver = true;
                }
                boxParentTrans.Translate(move);

                if (moveOver)
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                    GameObject.Destroy(boxParentTrans.gameObject);

                    GameManager.getInstance().getEfxManager().removeEfx(this);
                }
            }
        }

        public override void onDestoryed()
        {
        }
    }
}
