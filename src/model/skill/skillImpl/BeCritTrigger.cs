/*
 * Fires on an EVT_BEATK event whose first argument is a Damage with both isCrit and IsDamage set.
 * _enable starts false, so it never fires until SetEnable(true) is called. The hero argument is
 * not read, and the reset and processing hooks do nothing.
 */
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class BeCritTrigger : ITrigger
    {
        private bool _enable;

        public BeCritTrigger()
        {
        }

        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            if (_enable)
            {
                if (evt.getName() == EventConstants.EVT_BEATK)
                {
                    Damage dmg = (Damage)evt.getArgs()[0];
                    if (dmg.isCrit && dmg.IsDamage)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void SetEnable(bool enable)
        {
            this._enable = enable;
        }

        public void ResetTrigger()
        {

        }

        public void ProcessTriggeredEffect(IEffect triggered)
        {

        }
    }
}
