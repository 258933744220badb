/*
 * Reports the number of claimable daily gacha special-activity rewards from GamerHelper. Besides
 * the experience, game value, reward removal and activity update events the charge checkers watch,
 * it also recounts after a daily gacha query, a daily gacha draw and a reward claim. Binding
 * happens in the constructor; UnBind undoes it.
 */
using COTK;

namespace Utils.Notifier
{
	public class DaliyGachaRewardChecker : INotifyChecker
	{
		public DaliyGachaRewardChecker(System.Action notifier) : base(notifier)
		{
			ClientNotifier.Instance().Bind(this);
		}

		public override void UnBind()
		{
			ClientNotifier.Instance().Unbind(this);
		}

		[Observer(NotifyType.GamerGainExp)]
		public void newGacha(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.GamerChangeGameValue)]
		public void OnvalueChanged(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.RewardRemoveDone)]
		public void refreshReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.SpecialActivityUpdate)]
		public void updateReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.SpecialActivityQueryDailyGacha)]
		public void queryReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.SpecialActivityDailyGacha)]
		public void gachaReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.RewardGet)]
		public void getReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}
        
		/// <summary>
		/// Read fresh on every triggering event, with no caching here.
		/// </summary>
		public override int CheckNeedNotify()
		{
			return GamerHelper.getGachaSPActivityRewardNum();
		}
	}
}
