/*
 * Fires only for events whose name is exactly the string "dead". The name is compared directly
 * rather than through an EventConstants value. The trigger has no state, so its other hooks do
 * nothing.
 */
using System;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class OnDeadTrigger: ITrigger
    {
        public OnDeadTrigger ()
        {
        }
        #region ITrigger implementation
        public bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            return evt.getName ().Equals ("dead");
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
