/*
 * Reports how many charge special-activity rewards are pending, taking the number from
 * GamerHelper. The constructor registers the instance with the ClientNotifier singleton, and each
 * observer handler ignores its event argument and calls UpdateNotifier.
 */
using COTK;

namespace Utils.Notifier
{
	public class ChargeRewardChecker : INotifyChecker
	{
		public ChargeRewardChecker(System.Action notifier) : base(notifier)
		{
			ClientNotifier.Instance().Bind(this);
		}

		/// <summary>
		/// Undoes the Bind made in the constructor, so the checker stops reacting to events once
		/// its owner is done with it.
		/// </summary>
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
		/// Recomputed after experience, game value, RMB, reward removal or special-activity
		/// changes.
		/// </summary>
		public override int CheckNeedNotify()
		{
			return GamerHelper.getChargeSPActivityRewardNum();
		}
	}
}
