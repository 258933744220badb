/*
 * Matches when any main quest not yet completed redirects to a type whose integer value equals the
 * configured type ID.
 */
using COTK.Game;
using OBRONEX.IntroSystem;
using model;
using utils;
using CYMEZO.Game;

namespace COTK.Controllers.IntroImpl
{
    public class HasSpecifiedQuestCondition:ICondition
    {
        private int typeID;

        public HasSpecifiedQuestCondition(int typeID)
        {
            this.typeID = typeID;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            var Quests = QuestHelper.GetQuestList(LocalCache.Gamer,QuestType.Main);
            // A null or empty quest list gives false.
            if (Quests != null && Quests.Count > 0)
            {
                return Quests.FindAll(q =>
                {
                    // The redirection type is an enum cast to int, so typeID must use the enum's
                    // numeric values.
                    return ObjectiveHelper.HasCompleted(q) == false && (int)q.Data.Redirection.Type == typeID;
                }).Count > 0;
            }
            return false;
        }

        public void onConditionOver() { }

        #endregion
    }
}
