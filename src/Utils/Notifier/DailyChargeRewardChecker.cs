/*
 * Counts pending daily-charge special-activity rewards through GamerHelper. The constructor binds
 * the instance to the ClientNotifier singleton, and UnBind reverses that. The five observer
 * handlers ignore their event payload and only call UpdateNotifier, which asks CheckNeedNotify for
 * the new number.
 */
using COTK;

namespace Utils.Notifier
{
	public class DailyChargeRewardChecker : INotifyChecker
	{
		public DailyChargeRewardChecker(System.Action notifier) : base(notifier)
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

		[Observer(NotifyType.GamerChangeRMB)]
		public void gachaReward(model.GameEvent evt)
		{
			UpdateNotifier();
		}

		/// <summary>
		/// Same triggers as the charge checker; only the GamerHelper counter differs.
		/// </summary>
		public override int CheckNeedNotify()
		{
			return GamerHelper.getDailyChargeSPActivityRewardNum();
		}
	}
}
