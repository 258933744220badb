/*
 * Trigger that returns true for every hero and event and keeps no state, so its enable, reset and
 * post-trigger hooks do nothing.
 */
using COTK.Models;

namespace model.skill.skillImpl
{
    public class NoConditionTrigger : ITrigger
    {
        public NoConditionTrigger ()
        {
        }
        #region ITrigger implementation
        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            return true;
        }
        public void SetEnable(bool enable)
        {
        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {
        }

        public void ResetTrigger () {
        }
        #endregion
    }
}
