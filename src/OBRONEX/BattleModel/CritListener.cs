/*
 * On DEAL_DAMAGE, rolls a critical hit for the attacker and, on success, scales the shared Damage
 * in place and flags it.
 */
using System;

namespace OBRONEX.BattleModel
{
    public class CritListener : model.IObserver<BattleEvent>
    {
        //大于100的概率算一样
        protected readonly static int MAX_CRIT = 100;
        protected readonly static int BASE_CRITSCALE = 100;

        public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt != null && evt.eventType == BattleEventType.DEAL_DAMAGE)
            {
                Character atk = (Character)(evt.GetArgs()[0]);

                Character def = (Character)(evt.GetArgs()[1]);

                // Chance is attacker critRate minus defender resilience, capped at 100. Example:
                // 30 - 10 = 20, and a roll of 0.15 gives 15 < 20, so 200 damage becomes
                // 200*150/100 = 300 with the default scale, using truncating integer division.
                int totalCritRate = atk.critRate - def.resilience;
                totalCritRate = totalCritRate > MAX_CRIT ? MAX_CRIT : totalCritRate;

                if (MAX_CRIT * atk.roll() < totalCritRate)
                {
                    Damage dmg = (Damage)evt.GetArgs()[2];
                    dmg.damageValue = dmg.damageValue * atk.critScale / BASE_CRITSCALE;
                    dmg.isCrit = true;
                }
            }
        }
    }
}
