/*
 * Condition on player level and UI. By default it matches at or above the threshold level, and
 * with levelEqual only at that exact level; either way the UI id must be empty or equal to the one
 * passed in.
 */
using OBRONEX.IntroSystem;
using CYMEZO.UIData;

namespace COTK.Controllers.IntroImpl
{
    public class SceneLevelCondition : ICondition
    {

        private string uiID;
        private int level;
        private bool levelEqual;

        public SceneLevelCondition(string uID, int level,bool levelEqual = false)
        {
            
            this.uiID = uID;
            this.level = level;
            this.levelEqual = levelEqual;

        }
        public bool match(int step,string UIID)
        {
            // Example: level 10 with levelEqual false, player level 12 and an empty uiID gives
            // true.
            if((!levelEqual && LocalCache.Gamer.Level >= this.level)||(levelEqual && LocalCache.Gamer.Level == this.level))
            {
                if(uiID.Equals(UIID)|| string.IsNullOrEmpty(uiID))
                {
                    
                    return true;
                }
            }
            return false;
        }

        public void onConditionOver()
        {
          
        }
    }
}
