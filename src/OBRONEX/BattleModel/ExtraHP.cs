/*
 * A shield processor: on ON_DAMAGE it takes absorbable damage out of its own pool and lets through
 * only what the pool cannot cover.
 */
using System;

namespace OBRONEX.BattleModel
{
    public class ExtraHP : IDamageProcessor
    {
        /// <summary>
        /// Remaining shield points; only decreases, and stays at 0 once broken.
        /// </summary>
        private int totalHP;
        private Action onBroken;
        DamageType[] dmgToAbsorb;

        public ExtraHP(int priority, int totalValue, Action onBroken = null, DamageType[] absorbTypes = null)
            : base(priority)
        {
            this.totalHP = totalValue;
            this.onBroken = onBroken;
            this.dmgToAbsorb = absorbTypes;
        }

        /// <summary>
        /// With no type list, everything except CURE is absorbable; with a list, only the listed
        /// types, CURE included if listed.
        /// </summary>
        private bool IsAbsorbable(Damage damage)
        {
            if (dmgToAbsorb == null || dmgToAbsorb.Length == 0)
            {
                if (damage.damageType != DamageType.CURE)
                {
                    return true;
                }
                return false;
            }
            foreach (DamageType type in dmgToAbsorb)
            {
                if (damage.damageType == type)
                {
                    return true;
                }
            }
            return false;
        }

        //通过此方法在所有Listener执行之前添加额外血量
        public override void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.ON_DAMAGE)
            {
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (IsAbsorbable(dmg) && dmg.damageValue > 0)
                {
                    if (totalHP >= dmg.damageValue)
                    {
                        totalHP -= dmg.damageValue;
                        dmg.damageValue = 0;
                        dmg.IsDamageReduced = true;
                    }
                    else
                    {
                        // Example: a 50-point shield takes 30 (20 left, damage 0, marked reduced),
                        // then takes 40, of which 20 passes through. onBroken runs once and is
                        // then cleared; the breaking hit is not marked reduced.
                        dmg.damageValue -= totalHP;
                        totalHP = 0;
                        if (onBroken != null)
                        {
                            onBroken();
                            onBroken = null;
                        }
                    }
                }
            }
        }
    }
}
