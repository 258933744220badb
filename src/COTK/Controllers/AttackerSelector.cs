/*
 * Spaces out attacks for each side. One AttackerSelector per GameSide is cached until
 * LocalCache.battleData changes to a different object. Units queue for turns, and a turn goes to
 * the head of the queue at most once every MIN_INTERVAL seconds. A stalled queue is forced forward
 * after PROTECT_PERIOD.
 */
using System.Collections.Generic;
using System.Linq;
using model;
using UnityEngine;

namespace COTK.Controllers {
    public class AttackerSelector {
        private static readonly float MIN_INTERVAL = .2f;
        private static readonly float PROTECT_PERIOD = 5.0f;
        private static COTK.Models.BattleData data = null;
        private static AttackerSelector[] holder = null;

        private float nextAttackTime;
        private Queue<IBattleUnit> attackerQueue = new Queue<IBattleUnit>();

        public static AttackerSelector GetAttackerSelector(GameSide side)
        {
            // The check compares references. A new battle data object discards both cached
            // selectors, and the recursive call then finds the fresh array and fills the slot.
            if (LocalCache.battleData == data)
            {
                int index = (int)side;
                if (holder[index] != null)
                {
                    return holder[index];
                }
                holder[index] = new AttackerSelector();
                return holder[index];
            }
            data = LocalCache.battleData;
            holder = new AttackerSelector[2];
            return GetAttackerSelector(side);
        }

        public void ApplyAttackTurn(IBattleUnit attacker) {
			// Duplicates are skipped, so a unit holds at most one place in the queue.
			if(!this.attackerQueue.Contains(attacker)) {
				this.attackerQueue.Enqueue(attacker);
			}
		}
		public void GiveupAttackTurn(IBattleUnit attacker) {
			// Rebuilds the queue without this attacker while keeping the others in order.
			Queue<IBattleUnit> temp = new Queue<IBattleUnit>();
			while(this.attackerQueue.Count() > 0) {
				IBattleUnit newTemp = this.attackerQueue.Dequeue();
				if(newTemp != attacker) {
					temp.Enqueue(newTemp);
				}
			}

			while(temp.Count() > 0) {
				this.attackerQueue.Enqueue(temp.Dequeue());
			}
		}
		public bool AquireAttackTurn(IBattleUnit attacker) {

            if (UnityEngine.Time.time > this.nextAttackTime)
            {
                // Dead units at the head are dropped so they cannot block the turn.
                while (this.attackerQueue.Count > 0 && attackerQueue.Peek().getHP() <= 0)
                {
                    attackerQueue.Dequeue();
                }
                // The && binds before ||. A turn is granted to the head unit, or to any caller
                // once more than PROTECT_PERIOD seconds have passed since nextAttackTime. Example:
                // nextAttackTime 10 and time 15.5 gives a gap of 5.5, which is over 5, so the head
                // entry is dequeued even if the caller is someone else.
                if (this.attackerQueue.Count > 0 && attacker == this.attackerQueue.Peek()
                    || Time.time - nextAttackTime > PROTECT_PERIOD && attackerQueue.Count > 0)
                {
                    this.attackerQueue.Dequeue();
                    this.nextAttackTime = UnityEngine.Time.time + MIN_INTERVAL;
                    return true;
                }
            }
            return false;
		}
    }
}
