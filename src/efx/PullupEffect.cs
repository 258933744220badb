using UnityEngine;
using model;

namespace efx
{
    /// <summary>
    /// Pulls a battle flag up to its slot: the flag moves to pullUpPos over PULL_TIME seconds, is
    /// then hidden, and the slot shows the win flag for the attacker or the lose flag otherwise.
    /// </summary>
    public class PullupEffect : IGameEfx
    {
        private const float PULL_TIME = 0.5f;

        private Transform flag;
        private Vector3 startPos;
        private Vector3 pullUpPos;
        private GameObject flagSlot;
        private bool win;
        private float startTime;

        public PullupEffect(Transform flag, Vector3 pullUpPos, GameObject flagSlot, bool win)
        {
            this.flag = flag;
            this.pullUpPos = pullUpPos;
            this.flagSlot = flagSlot;
            this.win = win;
            startPos = flag.position;
            startTime = Time.time;
        }

        public override void onEffect()
        {
            if (flag == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            float percent = (Time.time - startTime) / PULL_TIME;
            if (percent >= 1f)
            {
                flag.position = pullUpPos;
                flag.gameObject.SetActive(false);
                if (flagSlot != null)
                {
                    FlagSlot slot = flagSlot.GetComponent<FlagSlot>();
                    if (slot != null)
                    {
                        slot.SetStatus(win);
                    }
                }
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
            else
            {
                flag.position = Vector3.Lerp(startPos, pullUpPos, percent);
            }
        }

        public override void onDestoryed()
        {
        }
    }
}
