/*
 * Fires when the hero is hit: the event must be EVT_BEATK with a Damage as its first argument, and
 * that Damage must carry a positive value of any type but CURE.
 */
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class OnAttackTrigger : ITrigger
    {
        public OnAttackTrigger ()
        {
        }
        #region ITrigger implementation
        public bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            // An event without arguments returns false before the first argument is read or cast.
            if (evt.getArgs().Length > 0 && evt.getName() == EventConstants.EVT_BEATK)
            {
                Damage damage = (Damage)(evt.getArgs()[0]);
                return damage.damageValue > 0 && damage.damageType != DamageType.CURE;
            }
            return false;
        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {
        }
        #endregion

        public void ResetTrigger () {
        }

        #region ITrigger implementation
        public void SetEnable (bool enable)
        {
        }
        #endregion
    }
}
