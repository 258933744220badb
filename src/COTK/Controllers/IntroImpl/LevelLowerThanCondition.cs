/*
 * Condition that matches while the player's level is at or below the threshold; for example,
 * threshold 5 matches levels 1 through 5.
 */
using COTK.Game;
using OBRONEX.IntroSystem;

namespace COTK.Controllers.IntroImpl
{
    public class LevelLowerThanCondition:ICondition
    {
        private int _levelThreshold;

        public LevelLowerThanCondition(int levelThreshold)
        {
            _levelThreshold = levelThreshold;
        }

        public bool match(int step, string UIID)
        {
            return LocalCache.Gamer.Level <= _levelThreshold;
        }

        public void onConditionOver()
        {
            
        }
    }
}
