/*
 * Damage processor that, on each DAMAGE_DONE event, sets the owner's current attacking target, if
 * there is one, to the BEATTACK state. Other event types are ignored.
 */
using System;
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class InterruptWhenCrit : IDamageProcessor
    {
        HeroUnitModel owner;
        public InterruptWhenCrit (int priority, HeroUnitModel owner) : base(priority)
        {
            this.owner = owner;
        }

        #region implemented abstract members of IDamageProcessor
        public override void update (IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.DAMAGE_DONE)
            {
                // Acts on the owner's target, not on the notifier that raised the event.
                IBattleUnit unit = owner.getAttackingTarget();
                if (unit != null)
                {
                    unit.setState(BattleUnitState.BEATTACK, false);
                }
            }
        }
        #endregion
    }
}
