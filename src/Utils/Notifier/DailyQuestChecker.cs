/*
 * Counts daily quests whose objectives are finished so the owner can show a notice. It rebinds on
 * construction, recounts on quest accept, complete, objective renewal and monthly VIP purchase,
 * and UnBind detaches it from the ClientNotifier singleton.
 */
using System;

using COTK;
using CYMEZO.Game;
using utils;
using model;
using model.hero;

namespace Utils.Notifier
{
	public class DailyQuestChecker : INotifyChecker
	{
		public DailyQuestChecker(System.Action notifier) : base(notifier)
		{
			ClientNotifier.Instance().Bind(this);
		}

		public override void UnBind()
		{
			ClientNotifier.Instance().Unbind(this);
		}

		[Observer(NotifyType.QuestAccept)]
		public void OnQuestAccept(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.QuestComplete)]
		public void OnQuestComplete(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.QuestObjectiveRenew)]
		public void OnQuestRenew(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.GamerBuyMonthVIP)]
		public void OnBuyMonthVIP(GameEvent evt)
		{
			UpdateNotifier();
		}

		public override int CheckNeedNotify()
		{
			// With no quest list loaded the count is simply 0.
			if (LocalCache.Gamer.QuestList != null)
			{
				// Counting mutates the cached gamer: quests with no Data entry are removed for
				// good before QuestHelper filters the daily ones.
				LocalCache.Gamer.QuestList.RemoveAll(q => q.Data == null);
				var questList = QuestHelper.GetFinishedQuestList(LocalCache.Gamer, QuestType.Daily);
				return questList.Count;
			}
			return 0;
		}
	}
}
