/*
 * Handlers update the gamer's active quest list and quest history from server messages, then
 * notify listeners with the quest or quest id.
 */
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 任务数据更新
    /// </summary>
    public static class QuestDispatcher
    {
        public static void AcceptQuest(Message msg)
        {
            var quest = msg.Obj.Get(0).Deserialize<QuestProgress>();
            var myGamer = LocalCache.Gamer;
            var questSource = SourceCache<QuestSource>.GetSource(quest.SourceID);
            // With no gamer cached, the quest is not stored, but the accept notification is still
            // sent.
            if (myGamer != null)
            {
                myGamer.QuestList.Add(quest);
            }

            var evt = new GameEvent();
            evt.addArgs(quest);
            ClientNotifier.Instance().NotifyAll(NotifyType.QuestAccept, evt);
        }
		
        /// <summary>
        /// Completion removes every active quest with the given SourceID and then appends the id to
        /// QuestHistoryList.
        /// </summary>
        public static void CompleteQuest(Message msg)
        {
            var questID = msg.Int.Get(0);
            var myGamer = LocalCache.Gamer;
            myGamer.QuestList.RemoveAll(q => q.SourceID == questID);
            myGamer.QuestHistoryList.Add(questID);

            var evt = new GameEvent();
            evt.addArgs(questID);
            ClientNotifier.Instance().NotifyAll(NotifyType.QuestComplete, evt);
        }
    }
}
