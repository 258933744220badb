using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(ObjectiveTriggerType.Unknown)]
	public enum ObjectiveTriggerType
	{
		/// <summary>
		/// Groups start at pinned values (7, 20, 30, 40, 50, 70, 100, 120, 140), and each member
		/// after an anchor counts up by one.
		/// </summary>
		Unknown = 0,
		GamerLevelUp,//玩家任意等级 提升
		GamerLevelUp_Level,//玩家达到指定等级
		ChargeRMB = 7,//单次充值钻石
		TotalChargedRMB,//累计充值钻石
		UseRMB,//单次消费钻石
		TotalUseRMB,//累计消费钻石
		CompleteCampaign = 20,//无差别关卡
		CompleteCampaign_Category,//特定分类副本，类型ID
		CompleteCampaign_StarLevel,//特定副本 ，副本ID
		CompleteLegend = 30,// 无差别完成英雄副本
		CompleteLegendCampaign,//完成特定英雄副本,副本ID
		UseItem = 40,//使用物品 物品ID
		HeroLevelUp = 50,//武将经验增长，武将模板ID
		HeroRankTotalNumber,//指定阶的武将达到某个数量
		HeroEvolve,//指定武将升阶
		HeroAcquire,//武将招募 武将模板ID
		HeroAcquire_StarLevel,//武将招募 种类 5/4/3/2
		HeroForge,
		HeroForgeAdvance,
		HeroPowerUp,//武将提升x阶x星
		HeroForgeAny,//通过锻造/突破获得水将
		/// <summary>
		/// HeroUpgradeSkill lands on 59; one more hero trigger would take 60, still below
		/// EquipForge at 70.
		/// </summary>
		HeroUpgradeSkill,//英雄技能升级
		EquipForge = 70,//装备打造
		EquipEnchant,//装备附魔
		FinishArenaBattle = 100,
		FinishArenaRound,
		Gacha = 120,//抽卡 抽卡类型ID
		GachaAny,//参与任意抽卡
		GachaRewardPoint,//普通抽卡中实物奖励点数
		BuyMoney = 140,//金币购买
		BuyMonthVIP,
		GetOnlineReward,//在线时间奖励
		ContinuousLogin,//连续登陆
		ServerDailyLogin,//3天或7天之后不可触发
		ServerDailyCharge,
		FinishTowerBattle
	}
}
