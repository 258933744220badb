/*
 * Condition that matches when Unity's loaded level index equals the constructor value, ignoring
 * step and UI id; for example, SceneCondition(2) matches only while level 2 is loaded.
 */
using OBRONEX.IntroSystem;
using CYMEZO.UIData;

namespace COTK.IntroImpl
{
    public class SceneCondition : ICondition
    {

        private int currentLevel;

        public SceneCondition(int currentLevel)
        {
            this.currentLevel = currentLevel;
            

        }
    
        public bool match(int step,string UIID)
        {
            if(UnityEngine.Application.loadedLevel == currentLevel)
            {
                return true;
            }
            return false;
        }

        public void onConditionOver()
        {
           
        }
    }
}
