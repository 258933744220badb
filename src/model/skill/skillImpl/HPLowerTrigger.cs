/*
 * Fires while a living hero's HP fraction is at or below bias. With a bias of 0.3 it fires at 300
 * of 1000 HP, but not at 0 HP.
 */
using COTK.Models;

namespace model.skill.skillImpl
{
    public class HPLowerTrigger: ITrigger
    {
        public HPLowerTrigger (float bias)
        {
            this.bias = bias;
        }
        #region ITrigger implementation
        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            return (heroModel.getHP() > 0) && ((float)heroModel.getHP()/(float)heroModel.getTotalHP())<=bias;
        }

        public void SetEnable (bool enable)
        {

        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {
        }
        #endregion

        float bias;

        public void ResetTrigger () {
        }
    }
}
