/*
 * Fires on an EVT_ATTACK event whose first argument is a Damage with both isCrit and IsDamage set.
 * _enable starts false, so SetEnable(true) must be called before it can fire. The hero argument is
 * unused, and the reset and processing hooks do nothing.
 */
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class CritTrigger : ITrigger
    {
        private bool _enable;

        public CritTrigger()
        {
        }

        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            if (_enable)
            {
                if (evt.getName() == EventConstants.EVT_ATTACK)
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
