/*
 * On DEAL_DAMAGE, scales NORMAL damage by armor and MAGIC damage by resist; other types pass
 * through unchanged.
 */
using System;
using System.Linq;

namespace OBRONEX.BattleModel
{
    public class DefListener : model.IObserver<BattleEvent>
    {

        public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt != null && evt.eventType == BattleEventType.DEAL_DAMAGE)
            {
                Character atk = (Character)evt.GetArgs()[0];
                Character def = (Character)evt.GetArgs()[1];
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (dmg.damageType == DamageType.NORMAL)
                {
                    // Defense is 100 plus defender armor minus attacker penetration, never below
                    // 100, so penetration beyond the armor adds nothing. Damage becomes
                    // damage*100/defense, at least 1. Example: 200 damage, armor 150 and
                    // penetration 50 give 200*100/200 = 100.
                    int defVal = 100 + def.armor - atk.armorPunc;
                    defVal = defVal > 100 ? defVal : 100;
                    dmg.damageValue = Math.Max(1, (int)((float)(dmg.damageValue * 100) / (float)defVal));
                }
                else if (dmg.damageType == DamageType.MAGIC)
                {
                    int defVal = 100 + def.resist - atk.resisPunc;
                    defVal = defVal > 100 ? defVal : 100;
                    dmg.damageValue = Math.Max((int)((float)(dmg.damageValue * 100) / (float)defVal), 1);
                }
            }
        }

    }
}
