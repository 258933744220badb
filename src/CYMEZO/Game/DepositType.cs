using System.ComponentModel;

namespace CYMEZO.Game
{
	/// <summary>
	/// Direction of a currency change: 0 is a gain, 1 a payment.
	/// </summary>
	public enum DepositMode
	{
		Gain						= 0,
		Pay							= 1
	}

	/// <summary>
	/// Transaction reasons grouped by hex block; for example 0x0100 = 256 starts the hero block and
	/// 0x0200 = 512 starts equipment.
	/// </summary>
	[DefaultValue(DepositType.Unknown)]
	public enum DepositType
	{
		Unknown						= 0,

		/// <summary>
		/// Values 1 to 5 are plain rewards, below the 0x0010 block.
		/// </summary>
		DEBUG						= 1,
		GetReward					= 2,
		GetMailReward 				= 3,
		GetSpecialActivityReward    = 4,
		GetOnlineReward				= 5,

		ChargeRMB					= 0x0010,	// 充值RMB
		BuyEnergy					= 0x0011,	// 购买精力
		BuyMoney					= 0x0012,	// 购买金钱
		ChangeName					= 0x0013,	// 改名
		Sign						= 0x0014,	// 签到
		BuyMonthVIP					= 0x0015,	// 购买月卡
		ExchangeCDKey				= 0x0016,	// CDKey兑换

		OpenItemChest				= 0x0020,	// 开启道具宝箱
		UseItem						= 0x0021,	// 使用道具

		BuyHeroSlot					= 0x0100,	// 购买英雄栏位
		HeroSell					= 0x0101,	// 贩卖英雄
		HeroMerge					= 0x0102,	// 合并英雄
		HeroEvolve					= 0x0103,	// 进化英雄
		HeroAdvance					= 0x0104,	// 英雄进阶
		HeroForge					= 0x0105,	// 英雄锻造
		HeroPowerUp					= 0x0106,	// 型变
		HeroUpgradeSkill			= 0x0107,	// 英雄升级

		Equip						= 0x0200,	// 装备
		SellEquip					= 0x0201,	// 贩卖装备
		ForgeEquip					= 0x0202,	// 锻造装备
		UnloadEquip					= 0x0203,	// 卸载装备

		QuestReward					= 0x0300,	// 任务奖励
		FinishCampaign				= 0x0301,	// 战役再战
		AutoCampaign				= 0x0302,	// 自动扫荡
		ResetCampaignTimes			= 0x0303,	// 重置关卡扫荡战役次数

		BattleRevive				= 0x0400,	// 战斗复活

		ShopBuy						= 0x0500,	// 商店购买
		ShopRefresh					= 0x0501,	// 商店刷新

		GachaNormal					= 0x0600,	// 普通招募

		ArenaBuyTimes				= 0x0700,	// 购买获得竞技场次数
		ArenaCleanCooldown			= 0x0701,	// 清除竞技场CD时间
		ArenaRefreshList			= 0x0702,	// 换一批竞技场列表
		ArenaGetReward				= 0x0703,	// 竞技场挑战奖励
		ArenaGetRankReward			= 0x0704,	// 竞技场挑战排名奖励
		ArenaFinishChallenge		= 0x0705,	// 完成一次竞技场挑战

		/// <summary>
		/// Legend block 0x0800 = 2048.
		/// </summary>
		LegendChest					= 0x0800,	// 开启终极契约宝箱
		LegendCampaignChest			= 0x0801,
		EnterLegend                 = 0x0802,

		SpecialActivityDailyGacha   = 0x0901,	// 每日转盘
		GetContinuousReward			= 0x0902,	// 累积登录奖励
		RefundRMB					= 0x0903,	// 运营活动返还钻石

		/// <summary>
		/// 0x1000 = 4096, GM modification.
		/// </summary>
		GMModify					= 0x1000,	// GM工具修改
		
		FinishTower					= 0x1101,	// 完成爬塔

		ChatSendMessage				= 0x1200	// 聊天发送消息
	}
}
