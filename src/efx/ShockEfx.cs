using UnityEngine;
using model;

namespace efx
{
    /// <summary>
    /// Shakes the main camera vertically for 10 ticks around the position captured here, with an
    /// amplitude of 0.05 per level, then puts it back.
    /// </summary>
    public class ShockEfx : IGameEfx
    {
        private const int TOTAL_TURN = 10;
        private const float AMPLITUDE = 0.05f;

        Transform owner;
        Vector3 orgPostion;
        int level;
        int turn;

        public ShockEfx(int level)
        {
            this.level = level;
            turn = 0;
            if (Camera.main != null)
            {
                owner = Camera.main.transform;
                orgPostion = owner.position;
            }
        }

        /// <summary>
        /// Starts the shake over from the first tick; the captured position is kept.
        /// </summary>
        public void resetEffect()
        {
            turn = 0;
        }

        public override void onEffect()
        {
            if (owner == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            if (turn >= TOTAL_TURN)
            {
                owner.position = orgPostion;
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
            else
            {
                float delta = Mathf.Sin(turn * Mathf.PI / 2f) * AMPLITUDE * level;
                owner.position = new Vector3(orgPostion.x, orgPostion.y + delta, orgPostion.z);
            }
            turn++;
        }

        public override void onDestoryed()
        {
            if (owner != null)
            {
                owner.position = orgPostion;
            }
        }
    }
}
