using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(RedirectionType.None)]
	public enum RedirectionType
	{
		/// <summary>
		/// None is 0 and the rest count up implicitly, ending with Tower at 17.
		/// </summary>
		None = 0,
		Campaign,//通用副本
		BuyMoney,//金币购买
		HeroPackage,
		HeroGacha,
		EquipPackage,
		Arena,
		Shop,
		TimeLimitCampaign,//限时副本 仅在副本功能开启的情况下，用作中转
		Mail,//邮件
		Formation,//阵型
		Quest,//任务 主线
		QuestDaily,//任务 日常
		EliteCampaign,//精英副本
		Legend,//英雄副本
		Reward,//奖励
		Fusion,//武将培养 融合
		Tower,//爬塔
		Hint,
		NONE = None,
		NoneRedirection = None
	}
}
