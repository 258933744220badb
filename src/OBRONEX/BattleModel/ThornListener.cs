/*
 * A reflection processor: when its owner takes direct damage of a reflected type, it makes the
 * owner attack the attacker back with a new, indirect Damage of the same type.
 */
using System;

namespace OBRONEX.BattleModel
{
    public class ThornListener : IDamageProcessor
    {
        private bool[] reflect;
        private float _reflectRate;
        private int _reflectDamage;
        
        public ThornListener(int priority, float reflectRate, int reflectDamage, DamageType[] reflectTypes = null)
            : base(priority)
        {
            // Init resets _reflectRate to 0, so the rate has to be assigned after it, as here.
            this.Init(reflectTypes);
            this._reflectDamage = reflectDamage;
            _reflectRate = reflectRate;
        }

        private void Init(DamageType[] reflectTypes)
        {
            // With no type list, every DamageType is reflected, CURE included.
            reflect = new bool[Enum.GetValues(typeof(DamageType)).Length];
            if (reflectTypes == null)
            {
                for(int i = 0; i < reflect.Length; i ++){
                    reflect[i] = true;
                }
            }
            else
            {
                for (int i = 0; i < reflectTypes.Length; i++)
                {
                    reflect[(int)reflectTypes[i]] = true;
                }   
            }
            _reflectRate = 0;
        }

        public override void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.ON_DAMAGE)
            {
                Character atk = (Character)evt.GetArgs()[0];
                Character def = (Character)evt.GetArgs()[1];
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (dmg.IsDirect && reflect[(int)dmg.damageType])
                {
                    int dmgType = (int)dmg.damageType;
                    // The amount is the incoming value as earlier processors left it, times the
                    // rate, plus the flat damage: 100 with rate 0.3 and flat 5 gives 35. Marking
                    // it indirect keeps the attacker's own ThornListener from reflecting it back.
                    Damage reflectDmg = new Damage(dmg.damageType, (int)(dmg.damageValue * _reflectRate + _reflectDamage));
                    reflectDmg.IsDirect = false;
                    // The reflected hit runs the full attack chain with the defender as attacker.
                    def.attack(atk, reflectDmg);
                }
            }
        }
    }
}
