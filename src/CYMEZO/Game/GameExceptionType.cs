namespace CYMEZO.Game
{
	/// <summary>
	/// 异常类型
	/// </summary>
	public enum GameExceptionType
	{
		// 公共异常

		NONE						= 0x0000,	// 没有异常

		Success						= 0x0001,	// 成功
		Unknown						= 0x0002,	// 未知异常
		InvalidToken				= 0x0003,	// 无效的登录token
		InvalidPassport				= 0x0004,	// passport无效
		InvalidAvatar				= 0x0005,	// 无效的amf协议中的avatar参数
		InvalidParameter			= 0x0006,	// 无效的参数
		InvalidGamerStatus			= 0x0007,	// 无效的玩家状态
		InvalidSource				= 0x0008,	// 无效来源
		InvalidDate					= 0x0009,	// 无效时间
		/// <summary>
		/// Hex value: 0x0010 is 16, following 0x0009; values 0x000A to 0x000F are unused.
		/// </summary>
		InvalidReconnectKey			= 0x0010,	// 无效重连key
		ConnectionError				= 0x0011,	// 连接错误
		// 连接状态时的异常

		ServerOffline				= 0x0100,	// 游戏服务器已经离线
		ServerNotEnableRegister		= 0x0101,	// 游戏服务器禁止用户注册
		ServerConnnectionBusy		= 0x0102,	// 连接人数已满

		// 角色异常

		GamerNotExist				= 0x0200,	// 玩家不存在
		GamerLevelNotEnough			= 0x0201,	// 玩家等级太低
		GamerMoneyNotEnough			= 0x0202,	// 金钱不足
		GamerRMBNotEnough			= 0x0203,	// 钻石不足
		GamerGameValueNotEnough		= 0x0204,	// 游戏币不足
		GamerVIPLevelNotEnough		= 0x0205,	// 玩家VIP等级太低
		GamerEnergyNotEnough		= 0x0206,	// 精力不足
		GamerEnergyIsMax			= 0x0207,	// 精力已经达到最大值
		GamerEnergyBuyTimesIsMax	= 0x0208,	// 购买精力次数达到最大
		GamerMoneyBuyTimesIsMax		= 0x0209,	// 购买金币次数达到最大
		TargetIsNotOnline			= 0x0210,	// 对方已经离线
		GamerSignAlready			= 0x0211,	// 玩家已经签到
		GamerCannotBuyMonthVIP		= 0x0212,	// 不能购买月卡（目前月卡还没冻结完毕）
		GamerOnlineRewardIsNotReady	= 0x0213,	// 在线奖励尚未准备好
		GamerCDKeyHasUsed			= 0x0214,	// CDKey已经被使用过
		GamerCDKeyIsInvalid			= 0x0215,	// CDKey无效
		GamerCDKeyIsNull			= 0x0216,	// CDKey为空

		// 英雄异常

		HeroNotFound				= 0x0300,	// 英雄不存在
		HeroLevelNotEnough			= 0x0301,	// 英雄等级太低
		HeroLevelIsMax				= 0x0302,	// 英雄达到等级上限
		HeroRankIsMax				= 0x0303,	// 英雄达到阶级上限

		HeroMergeCannotUseMaterial	= 0x0304,	// 不能用此英雄洗练其他人
		HeroMergeCannotUseFormationHero	= 0x0305,	// 不能用阵上英雄洗炼
		HeroMergeMaterialNumberInvalid	= 0x0306,	// 用于洗炼的材料个数不合法
		HeroEvolveInvalid			= 0x0307,	// 英雄不能变身
		HeroEvolveMaterialNotEnough	= 0x0308,	// 英雄变身获得的材料不足
		HeroSellNothing				= 0x0309,	// 没有给出要贩卖的英雄
		HeroSellCannotBeFormationHero	= 0x0310,	// 阵上的英雄不能被贩卖
		HeroIsFull					= 0x0311,	// 英雄已经满栏位
		HeroForgeMaterialInvalidCount	= 0x0312,	// 被锻造的装备个数无效
		HeroForgeCannotUseFormationHero	= 0x0313,	// 阵上的英雄不被被锻造
		HeroForgeRequireSameStarLevel	= 0x0314,	// 被用于合体变形的英雄星级必须一致
		HeroForgeMaxStarLevel		= 0x0315,	// 已经达到英雄的最高星级
		HeroPowerUpMaterialNumberInvalid	= 0x0316,	// 用于型变的材料个数不合法
		HeroPowerUpStarLevelInvalid	= 0x0317,	// 型变的星级不合法（3~6星）
		HeroPowerUpLevelMax			= 0x0318,	// 已经达到型变的最大次数
		HeroCannotEvolveUsingRMB	= 0x0319,	// 英雄无法使用钻石变身
		HeroUpgradeSkillNeedSameSkillHero = 0x0320,	// 用于技能升级的材料英雄不能和主英雄相同
		HeroCannotUseFormationHero	= 0x0321,	// 在阵型上的英雄不能用作材料
		HeroSkillIsMaxLevel         = 0x0322,   // 技能已经是最高级
		HeroEquipAlreadyHasThis     = 0x0350,   // 已经有该装备
		HeroEquipRankInvalid        = 0x0351,   // 装备点为空
		HeroEquipRankNotComplete    = 0x0352,   // 装备点没有装满

		HeroHasNoSuchSkill			= 0x0360,	// 没有对应技能

		// 道具异常

		ItemNotExist				= 0x0400,	// 道具不存在
		ItemBagIsFull				= 0x0401,	// 道具栏位已满
		ItemIsNotEnough				= 0x0402,	// 道具数量不足
		ItemNumberInvalid			= 0x0403,	// 道具数量无效
		ItemCannotSell				= 0x0404,	// 道具无法贩卖
		ItemCannotUse				= 0x0405,	// 道具无法使用

		// 阵型异常

		FormationNotFound			= 0x0500,	// 未找到阵型
		FormationGroupNotFound		= 0x0501,	// 未找到防守阵型
		FormationGroupNumberInvalid	= 0x0502,	// 防守阵型超过了4个
		FormationHeroNotFound		= 0x0503,	// 未找到阵型上的英雄
		FormationRequireHero		= 0x0504,	// 至少需要一名阵型上的英雄
		FormationTooManyHeroes		= 0x0505,	// 上阵英雄超过了阵型限定
		FormationInvalidSlot		= 0x0506,	// 非法的阵型栏位
		FormationLeaderInvalidNumber = 0x0507,	// 阵型负责人个数不合法
		FormationHeroCannotBeMaterial = 0x0508,	// 英雄不能放到材料栏位

		// 关卡战异常

		CampaignCannotAuto			= 0x0600,	// 该关卡无法自动扫荡
		CampaignHasNoWinHistory		= 0x0601,	// 该关卡尚未赢得胜利
		CampaignDailyNumberIsMax	= 0x0602,	// 战役已经达到每日最多次数
		CampaignDailyAutoNumberIsMax	= 0x0603,	// 战役已经每日自动扫荡达到最大次数
		CampaignRuleInvalid			= 0x0604,	// 关卡规则不合法
		CampaignRequireAllCompleted	= 0x0605,	// 只有完成所有关卡的4星才能开启下一章
		CampaignEntryNotOpen		= 0x0606,	// 关卡尚未开启
		CampaignAutoRequireStarLevel = 0x0607,	// 3星以下关卡无法扫荡
		CampaignAutoNoScroll		= 0x0608,	// 至少需要一个扫荡符才能扫荡
		CampaignHistoryIsNotExist	= 0x0609,	// 任务历史不存在
		/// <summary>
		/// 0x610 equals 0x0610, the next code in the campaign block.
		/// </summary>
		CampaignDailyResetTimesIsMax = 0x610,	// 战役每日重置关卡次数已达上限

		// 战斗异常

		BattleIsNotFinished			= 0x0700,	// 没有向服务器提交战斗结果，禁止下一场战斗
		BattleGamerNotExist			= 0x0701,	// 无效的战斗玩家（战斗尚未开始时，玩家已经是非法状态）

		// 任务和成就异常

		QuestIsNotFound				= 0x0800,	// 任务不存在
		QuestNotCompleted			= 0x0801,	// 任务还没完成
		QuestRequireTime			= 0x0802,	// 任务时间条件不满足
		QuestRequireVIP				= 0x0803,	// 任务没有VIP不足条件
		QuestRequireMonthVIP		= 0x0804,	// 任务没有月卡
		QuestRequireComplete		= 0x0805,	// 没有完成必要条件
		QuestHasAlreadyCompleted	= 0x0806,	// 已经完成过

		// 商店异常

		ShopNotFound				= 0x0900,	// 商店不存在
		ShopCannotRefresh			= 0x0901,	// 商店无法刷新
		ShopItemNotFound			= 0x0902,	// 未找到可用于购买的商品
		ShopRequireTime				= 0x0903,	// 时间条件不符合
		ShopRefreshTimeIsMax		= 0x0904,	// 贝壳数量不足

		// 卡池异常

		GachaNotFound				= 0x1000,	// 招募没找到
		GachaTimesNotEnough			= 0x1001,	// 招募次数不足
		GachaDailyNumberIsMax       = 0x1002,   // 今天已经招募达到同府

		// 竞技场异常

		ArenaNotExist				= 0x1100,	// 竞技场不存在
		ArenaNotFinished			= 0x1101,	// 竞技场战斗还没有结束
		ArenaNotRewarded			= 0x1102,	// 竞技场还没领取奖励
		ArenaChallengeTimeIsMax		= 0x1103,	// 竞技场挑战达到了最大的次数
		ArenaCooldownNoNeedClean	= 0x1104,	// 竞技场没有CD时间
		ArenaOpponentNotExist		= 0x1105,	// 挑战的对手不存在
		ArenaRewardNotExist			= 0x1106,	// 竞技场奖励不存在
		ArenaGamerNotExist			= 0x1107,	// 竞技场玩家不存在
		ArenaDailyBuyTimeIsMax		= 0x1108,	// 玩家今日购买竞技场挑战次数已满

		// 聊天异常

		ChatMessageIsInvalid		= 0x1200,	// 聊天信息非法
		ChatIsTooFast				= 0x1201,	// 聊天速度太快了
		ChatInvalidTarget			= 0x1202,	// 聊天目标不合法
		ChatCannotChatWithSelf      = 0x1203,   // 不能和自己聊天
		ChatHasMuted				= 0x1204,	// 被禁言

		// 创建角色异常

		CreateGamerInvalidGamerNameLength	= 0x1300,	// 玩家名称太长
		CreateGamerSensityName	            = 0x1301,	// 玩家名称包含敏感词汇
		CreateGamerGamerNameExists          = 0x1302,   // 玩家名称已经存在

		// 奖励信箱

		RewardDailyNumberMax		= 0x1400,	// 当天接收次数达到最大
		RewardTotalNumberMax		= 0x1401,	// 接受次数达到
		RewardNotExist				= 0x1402,	// 奖励不存在
		
		// 运营活动
		SpecialActivityClosed       = 0x1500,    // 活动已经结束
		SpecialActivityDailyGachaNotGetReward = 0x1501,   // 转盘活动还未领取
		SpecialActivityInvalidType  = 0x1502,   // 无效的活动
		SpecialActivityContinuousDayNotEnough = 0x1503, // 累计天数不足

		// 朋友系统异常

		SocialListIsFull			= 0x1600,	// 黑名单或者好友名单
		SocialApplyIsNotExist		= 0x1601,	// 好友申请已不存在
		SocialTargetIsNotFriend		= 0x1602,	// 好友关系已解除
		SocialTargetInBlackList		= 0x1603,	// 对方已经在黑名单
		SocialTargetListIsFull		= 0x1604,   // 对方的接收列表人数已满
		SocialTargetAlreadyInList	= 0x1605,	// 已存在，无需重复添加
		SocialCannotDoToSelf		= 0x1606,	 // 对自己不执行好友删除等失败

		// 终极契约异常
		LegendRuleInvalid			= 0x1701,		// 终极契约类型无效
		LegendResetTimeIsMax		= 0x1702,		// 终极契约重置次数达到上限
		LegendHeroNotExist			= 0x1703,		// 终极契约挑战的英雄不存在
		LegendCampaignHasAlreadyFinished	= 0x1704,	// 终极契约关卡已经被战胜
		LegendCampaignNotFinished	= 0x1705,		// 终极契约关卡未战胜，无法领取战胜奖励
		LegendCampaignHasRewarded	= 0x1706,		// 终极契约奖励已经领取
		LegendHasRewarded			= 0x1707,		// 从挑战模式恢复，已经领取宝箱
		LegendHasNotFinished		= 0x1708,		// 终极契约挑战模式未完成，无法领取宝箱奖励
		
		// 爬塔异常
		TowerEnterInvalid			= 0x1801,		// 进入爬塔系统异常
		TowerFormationHeroInvalid	= 0x1802,		// 登塔阵型中的英雄无效
		TowerGamerInvalid			= 0x1803,		// 无法获取爬塔的gamer对象
		TowerSourceInvalid			= 0x1804,		// 攻塔的来源无效
		TowerOpenChest				= 0x1805,		// 开启宝箱失败
		TowerOutOfResetTimes        = 0x1806,		// 购买重置已超次数上限

		// 支付异常

		PaymentInvalidOrderID		= 0xdd01,	// 无效的订单ID
		PaymentInvalidRMBIndex		= 0xdd02,	// 无效的充值序号

		// 验证账号

		PassportRegisterSuccess		= 0xdd03,
		PassportRegisterError		= 0xdd04,
	}
}
