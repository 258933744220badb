/*
 * Fires a particle stream from a start point along a direction whose length is the intended reach.
 * It stops emitting after a fixed number of calls, then waits about as long again before
 * requesting removal; isHit reports when emission has stopped.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    //展示具体射击方向的粒子特效
    public class fireDirEffect : IGameEfx
    {
        Transform rfx;
        int turn;
        bool isEnd;
        public fireDirEffect(Vector3 start,Vector3 dir)
        {
            rfx = TransformUtil.getInstance().loadTransform("FX/fire attack");
            rfx.position = start;
            ParticleEmitter ps = rfx.gameObject.GetComponent<ParticleEmitter>();
            // Speed is reach divided by the longest particle lifetime, so those particles travel
            // the full length of dir; a length of 10 with maxEnergy 2 gives speed 5.
            float vel = dir.magnitude/ps.maxEnergy;
            ps.localVelocity = dir.normalized * vel;
            turn = 0;
            isEnd = false;
        }

        public bool isHit() {
            return isEnd;
        }

        public override void onEffect()
        {
            if (rfx == null) {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            // Emission stops on the 37th call, where turn jumps from 36 to 38, and removal is
            // requested on the 72nd call.
            if (turn == 36)
            {
                ParticleEmitter pe = rfx.gameObject.GetComponent<ParticleEmitter>();
                pe.emit = false;
                isEnd = true;
                turn++;
            }
            if (turn == 36 * 2)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                turn++;
            }
            else {
                turn++;
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                Object.Destroy(rfx.gameObject);
            }
        }
    }
}
