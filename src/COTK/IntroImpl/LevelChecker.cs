/*
 * Condition whose match returns false for every step and UI id and whose onConditionOver does
 * nothing.
 */
using OBRONEX.IntroSystem;
using UnityEngine;

namespace COTK.IntroImpl
{
    public class LevelChecker : ICondition
    {
        private string UI;
        private int level;

        public LevelChecker(string ui)
        { 
        
        }

        public bool match(int step, string UIID)
        {
            return false;
        }

        public void onConditionOver()
        {
        }
    }
}
