/*
 * Fires on the owner's death event while enabled, and marks the hero with deadlyHit so
 * HPChangedEffect can still change a unit at 0 HP. ProcessTriggeredEffect flags each triggered
 * effect to stay through the owner's death, and SetEnable switches the trigger on or off.
 */
using COTK.Models;
using UnityEngine;

namespace model.skill.skillImpl
{
    public class OnDeadlyHit : ITrigger
    {
        private int frameID;
        private bool _enable = true;

        public OnDeadlyHit()
        {
        }
        #region ITrigger implementation
        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            if (evt.getName() == EventConstants.EVT_OWNER_DEAD && _enable){
                heroModel.AddMark("deadlyHit");
                return true;
            }
            return false;
        }
        public void SetEnable(bool enable)
        {
            _enable = enable;
        }
        public void ProcessTriggeredEffect(IEffect triggered)
        {
            triggered.DontRemoveOnDead = true;
        }
        #endregion

        public void ResetTrigger () {
            frameID = Time.frameCount;
        }
    }
}
