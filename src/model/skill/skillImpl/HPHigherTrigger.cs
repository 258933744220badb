/*
 * Fires while the hero's HP is above both an absolute and a fractional threshold; a threshold of
 * zero or less turns that check off.
 */
using COTK.Models;

namespace model.skill.skillImpl
{
    public class HPHigherTrigger: ITrigger
    {
        public HPHigherTrigger (int hpValue, float hpPercent, HeroUnitModel owner)
        {
            this.owner = owner;
            this.hpThreshold = hpValue;
            this.hpPercentThreshold = hpPercent;
        }

        COTK.Models.HeroUnitModel owner;
        int hpThreshold;
        float hpPercentThreshold;

        #region ITrigger implementation
        public bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            if (((hpThreshold > 0) && (heroModel.getHP() > hpThreshold)) || (hpThreshold <= 0))
            {
                // With hpThreshold 0 and hpPercentThreshold 0.5, a hero at 600 of 1000 passes at
                // 0.6. One at exactly 500 fails, because the comparison is strict.
                if (((hpPercentThreshold > 0f) && (((float)heroModel.getHP() / (float)heroModel.getTotalHP()) > hpPercentThreshold)) || (hpPercentThreshold <= 0f))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetEnable (bool enable)
        {

        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {

        }

        public void ResetTrigger ()
        {
        }
        #endregion
    }
}
