/*
 * A damage processor that, on ON_DAMAGE, cuts damage of the selected types first by a rate, then
 * by a flat amount, leaving at least 1.
 */
using System;
using System.Linq;
using UnityEngine;

namespace OBRONEX.BattleModel
{
    public class DamageReduction : IDamageProcessor
    {
        private int damageReduction;
        private float reductionRate;
        private bool[] reduced;

        public DamageReduction(int priority, int dmgReduction, float reductionRate, DamageType[] reducedTypes)
            : base(priority)
        {
            this.damageReduction = dmgReduction;
            this.reductionRate = reductionRate;
            reduced = new bool[System.Enum.GetValues(typeof(DamageType)).Length];
            foreach (DamageType type in reducedTypes)
            {
                reduced[(int)type] = true;
            }
        }

        public override void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.ON_DAMAGE)
            {
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (reduced[(int)dmg.damageType])
                {
                    // Example: 100 damage with rate 0.2 and flat 30 gives 100 - 20 = 80, then 50.
                    // With 10 damage the rate leaves 8, the flat cut is limited to 8, and the
                    // floor lifts the resulting 0 to 1.
                    dmg.damageValue -= (int)(dmg.damageValue * reductionRate);
                    int reduction = damageReduction;
                    if (Mathf.Abs(damageReduction) > Mathf.Abs(dmg.damageValue))
                    {
                        reduction = dmg.damageValue;
                    }
                    dmg.damageValue -= reduction;
                    dmg.damageValue = Math.Max(1, dmg.damageValue);
                }
            }
        }

    }
}
