/*
 * On DAMAGE_DONE, which Character raises on the attacker after the defender's processors, heals a
 * living attacker by leechRate percent of the final damage.
 */
using System;

namespace OBRONEX.BattleModel
{
    public class LeechListener : IDamageProcessor
    {
        private float leechRate;
        public LeechListener(int priority, float leechRate):base(priority){
            this.leechRate = leechRate;
        }
        public override void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt != null && evt.eventType == BattleEventType.DAMAGE_DONE)
            {
                Character atk = (Character)evt.GetArgs()[0];
                Character def = (Character)evt.GetArgs()[1];
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (atk.hp > 0)
                {
                    // Example: 200 damage with leechRate 25 heals 50; the cast truncates toward
                    // zero.
                    atk.hp += (int)(dmg.damageValue * leechRate / 100);
                }
            }
        }
    }
}
