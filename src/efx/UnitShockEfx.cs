/*
 * Bobs a transform up and down around the position it had at construction. For ten onEffect calls
 * its y is offset by 0.05 * sin(turn / 2); then the position is restored and removal is requested.
 */
using UnityEngine;
using model;

namespace efx
{
    public class UnitShockEfx : IGameEfx
    {
        Transform owner;
        Vector3 orgPostion;
        int totalTurn;
        int turn;
        int dir;
        int interTurn;
        public UnitShockEfx(Transform trans)
        {
            owner = trans;
            turn = 0;
            orgPostion = trans.position;
            dir = 1;
        }

        public Transform getTrans()
        {
            return owner;
        }

        public override void onEffect()
        {
            // A destroyed owner ends the effect without restoring any position.
            if (owner == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            if (turn >= 10)
            {
                owner.position = new Vector3(orgPostion.x, orgPostion.y, orgPostion.z);
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
            else
            {
                // Offsets stay within ±0.05; turn 3 gives sin(1.5) * 0.05 ≈ 0.0499, near the peak.
                float delta = Mathf.Sin(turn / 2f)*0.05f;
                owner.position = new Vector3(orgPostion.x, orgPostion.y + delta, orgPostion.z);
            }
            turn++;
        }

        public override void onDestoryed()
        {
            
        }
    }
}
