/*
 * A damage processor that, on ON_DAMAGE, zeroes the shared Damage and marks it Immuned when its
 * type is in the configured set.
 */
namespace OBRONEX.BattleModel
{
    public class DamageImmune : IDamageProcessor
    {
        private bool[] immuned;

        public DamageImmune(int priority, DamageType[] immuneType)
            : base(priority)
        {
            // Indexed by each DamageType's integer value, so those values must run from 0 to the
            // enum's count minus one. CURE is cleared after the loop, so healing is never blocked.
            immuned = new bool[System.Enum.GetValues(typeof(DamageType)).Length];
            if (immuneType != null)
            {
                for (int i = 0; i < immuneType.Length; i++)
                {
                    immuned[(int)immuneType[i]] = true;
                }
            }
            immuned[(int)DamageType.CURE] = false;
        }

        public override void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.ON_DAMAGE)
            {
                Damage dmg = (Damage)evt.GetArgs()[2];
                if (immuned[(int)dmg.damageType])
                {
                    dmg.damageValue = 0;
                    dmg.Immuned = true;
                }
            }
        }


    }
}
