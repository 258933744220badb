/*
 * Counts pending special-activity rewards for a notification check. It registers with
 * ClientNotifier when built. Each observed event, from experience gain and value changes to reward
 * and daily-gacha events, just calls the base UpdateNotifier. UnBind has to be called to remove
 * the registration.
 */
using System;
using COTK;
using model;
using CYMEZO.Game;

namespace Utils.Notifier
{
	public class SpRewardChecker : INotifyChecker
	{
		public SpRewardChecker (Action notifier) : base (notifier)
		{
			ClientNotifier.Instance ().Bind<SpRewardChecker> (this);
		}

		public override void UnBind ()
		{
			ClientNotifier.Instance ().Unbind<SpRewardChecker> (this);
		}

		[Observer(NotifyType.GamerGainExp)]
		public void newGacha (GameEvent evt)
		{
			UpdateNotifier ();
		}

		[Observer(NotifyType.GamerChangeGameValue)]
		public void OnvalueChanged (GameEvent evt)
		{
			UpdateNotifier ();
		}

		[Observer(NotifyType.RewardRemoveDone)]
		public void refreshReward (GameEvent evt)
		{
			UpdateNotifier ();
		}
		[Observer(NotifyType.SpecialActivityUpdate)]
		public void updateReward (GameEvent evt)
		{
			UpdateNotifier ();
		}

		[Observer(NotifyType.GamerChangeRMB)]
		public void changeaReward (GameEvent evt)
		{
			UpdateNotifier ();
		}
		[Observer(NotifyType.SpecialActivityQueryDailyGacha)]
		public void queryReward (GameEvent evt)
		{
			UpdateNotifier ();
		}
		[Observer(NotifyType.SpecialActivityDailyGacha)]
		public void gachaReward (GameEvent evt)
		{
			UpdateNotifier ();
		}
		[Observer(NotifyType.RewardGet)]
		public void getReward (GameEvent evt)
		{
			UpdateNotifier ();
		}

		public override int CheckNeedNotify ()
		{
		
			// Adds the login, gacha and charge special-activity reward counts to the number of
			// activity rewards for the local gamer; for example, 1, 0, 2 and 3 give 6.
			int loginSPNum = GamerHelper.getLoginSPActivityRewardNum ();

			int gachaSPNum = GamerHelper.getGachaSPActivityRewardNum ();

			int chargeSPNum = GamerHelper.getChargeSPActivityRewardNum ();

			int activityRewardNum = GamerHelper.getActivityReward (LocalCache.Gamer).Count;
			return loginSPNum + gachaSPNum + chargeSPNum + activityRewardNum;


		}
	}
}
