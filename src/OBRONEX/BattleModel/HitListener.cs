/*
 * On DEAL_DAMAGE, rolls whether the attack lands; a miss zeroes the Damage and marks it Dodged.
 */
using System;

namespace OBRONEX.BattleModel
{
    public class HitListener : model.IObserver<BattleEvent>
    {

        public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt != null && evt.eventType == BattleEventType.DEAL_DAMAGE)
            {
                Character atk = (Character)evt.GetArgs()[0];
                Character dfd = (Character)evt.GetArgs()[1];
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (!dmg.CannotMiss && dmg.damageType != DamageType.CURE)
                {
                    // dodgeRate holds the hit chance, (hitVal - dodgeVal)/100, and a roll above it
                    // misses; the defaults 95 and 5 give 0.90. CannotMiss and CURE skip the roll.
                    float dodgeRate = ((float)atk.hitVal - dfd.dodgeVal) / 100;
                    float roll = atk.roll();
                    if (roll > dodgeRate)
                    {
                        dmg.damageValue = 0;
                        dmg.Dodged = true;
                    }
                }
            }
        }
    }
}
