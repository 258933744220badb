/*
 * Condition on the number of campaigns won at least once. Comparator '-' matches when that count
 * is below the threshold, '=' when it is equal, and any other character when it is above. The
 * count is recomputed from the gamer's campaign history on each match call.
 */
using OBRONEX.IntroSystem;
using CYMEZO.Game;

namespace COTK.IntroImpl
{
    public class LevelStateCondition : ICondition
    {

        int levelThreashold;

        private char comparator;

        public LevelStateCondition(char comparator, int levelThreshold)
        {
            levelThreashold = levelThreshold;
            this.comparator = comparator;
            
        }

        private int GetPassedCampaign()
        {
            int passedCampaign = 0;
            foreach(CampaignHistory ch in LocalCache.Gamer.CampaignHistoryList)
            {
                if(ch.WinTimes > 0)
                {
                    passedCampaign ++;
                }
            }

            return passedCampaign;
        }
        public bool match(int step, string UIID)
        {
            if(comparator == '-')
            {
                return GetPassedCampaign() < levelThreashold;

            }else if(comparator == '=')
            {
                return GetPassedCampaign() == levelThreashold;
            }
            // Example: with three won campaigns and threshold 2, '>' or any unlisted character
            // matches, but '-' and '=' do not.
            return GetPassedCampaign() > levelThreashold;
        }

        public void onConditionOver()
        {
        }
    }
}
