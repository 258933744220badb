/*
 * Fires on every attack event and on nothing else. The check holds no state, so reset and enable
 * have no effect.
 */
using COTK.Models;

namespace model.skill.skillImpl
{
    public class HitTrigger : ITrigger
    {
        bool ignoreEvent;

        public HitTrigger (bool ignoreEvent = false)
        {
            this.ignoreEvent = ignoreEvent;
        }

        #region ITrigger implementation
        public bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            return evt.getName () == EventConstants.EVT_ATTACK;
        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {
        }
        #endregion

        public void ResetTrigger () {
        }

        public void SetEnable (bool enable)
        {
        }
    }
}
