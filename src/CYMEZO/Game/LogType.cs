namespace CYMEZO.Game
{
	public enum LogType
	{
		/// <summary>
		/// Every value is implicit from Unknown = 0: Login is 2, Charge is 4 and VIP is 47, so new
		/// members belong at the end.
		/// </summary>
		Unknown = 0,
		Create,//客户端启动时间
		Login,
		Logout,
		Charge,//充值
		PreCreate,
		FinishCampaign,//通关
		GainReward,//获得奖励
		GainRMB,//主动获取钻石
		GainMoney,//获得金币
		GainCost,
		GainItem,//获得物品
		PayRMB,//消费钻石
		PayMoney,//消费金币
		PayCost,
		PayItem,//消费物品
		AddReward,//添加未领取奖励
		GM,
		Online,//在线
		LevelUp,//玩家等级提升
		Guide,//新手引导
		Server,
		PreCharge,
		ReLogin,
		AddHero,//获得英雄
		RemoveHero,//失去英雄
		StartArena,//开始竞技
		ArenaFinishChallenge,//完成竞技场挑战
		FinishArena,//结束竞技场
		Sign,//每日签到
		CompleteQuest,//完成任务
		FinishSpecialActivity,//完成活动
		Gacha,//抽卡
		FinishLegendCampaign,//获取英雄副本奖励
		UpgradeHeroSkill,//英雄技能消费金钱
		BattleDrop,//战斗中掉落英雄
		ResetLegend,//重置英雄副本
		HeroUpgradeRank,
		HeroLevelUp,
		LevelLadder,
		StrengthLadder,
		ArenaLadder,
		GamerDailyRenew,
		ComboSkill,
		EnterTower,//进入爬塔
		FinishTowerBattle,
		ResetTower,//重置爬塔
		/// <summary>
		/// Adding past VIP takes 48 and leaves every earlier code unchanged.
		/// </summary>
		VIP//VIP相关
	}
}
