using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(RewardType.Unknown)]
	public enum RewardType
	{
		/// <summary>
		/// Values are implicit: Sign is 1 and LevelUpReward is 9.
		/// </summary>
		Unknown = 0,
		Sign,//签到奖励
		Arena,//竞技场结束奖励
		ArenaRank,//竞技场排名奖励
		ChargeRMB,//充值奖励
		OnlineReward,//在线奖励
		NormalCampaignStarReward,//普通副本星级奖励
		EliteCampaignStarReward,//精英副本星级奖励
		ContinuousLogin,//连续登陆奖励
		LevelUpReward//等级提升奖励
	}
}
