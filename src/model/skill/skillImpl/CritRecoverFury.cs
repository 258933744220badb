/*
 * Listens for DAMAGE_DONE battle events and adds furyAmount to the recorder each time the owner is
 * the attacker and the damage is a crit.
 */
using COTK.Models;
using model.fury;
using utils;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class CritRecoverFury : IDamageProcessor
    {
        private HeroUnitModel owner;
        private FuryRecorder recorder;
        private int furyAmount;

        private CritRecoverFury(int priority, HeroUnitModel owner, FuryRecorder recorder, int furyAmount) : base(priority)
        {
            this.owner = owner;
            this.recorder = recorder;
            this.furyAmount = furyAmount;
        }

        public override void update(IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.DAMAGE_DONE)
            {
                // Arguments are read in the order attacker, defender, damage, and the casts
                // require both units to be HeroUnitModel.
                HeroUnitModel attacker = (HeroUnitModel)evt.GetArgs()[0];
                HeroUnitModel defender = (HeroUnitModel)evt.GetArgs()[1];
                Damage damage = (Damage)evt.GetArgs()[2];

                if (damage.isCrit && attacker == owner && recorder != null)
                {
                    recorder.addFury(this.furyAmount);
                }
            }
        }
    }
}
