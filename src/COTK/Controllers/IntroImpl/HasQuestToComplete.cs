/*
 * Matches when the configured quest ID appears among the player's finished main quests.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HasQuestToComplete : ICondition
    {
        private int _questID;

        public HasQuestToComplete(int questID)
        {
            _questID = questID;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            List<QuestProgress> FinishedQuestList = QuestHelper.GetFinishedQuestList(LocalCache.Gamer,QuestType.Main);
            // A null list counts as no match. Several finished entries with the same ID still give
            // true.
            if (FinishedQuestList != null && FinishedQuestList.FindAll(q => q.Data.QuestID == _questID).Count > 0)
            {
                return true;
            }
            return false;
        }

        public void onConditionOver() { }

        #endregion


    }
}
