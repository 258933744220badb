/*
 * Latching trigger: once the owner-enters-map event is seen, every later check returns true,
 * whatever the event, until ResetTrigger clears the flag.
 */
using System;
using COTK.Models;

namespace model.skill.skillImpl
{
    public class EnterPlaneTrigger:ITrigger
    {
        bool triggered;
        public EnterPlaneTrigger(){
            triggered = false;
        }

        #region ITrigger implementation
        public bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            if (evt.getName().Equals(EventConstants.EVT_OWNER_ENTERMAP))
            {
                triggered = true;
            }
            return triggered;
        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {

        }

        public void SetEnable (bool enable)
        {

        }

        /// <summary>
        /// Call this after the triggered skill has run; until then the trigger keeps reporting true
        /// on every event.
        /// </summary>
        public void ResetTrigger () {
            triggered = false;
        }
        #endregion
        
        
    }
}
