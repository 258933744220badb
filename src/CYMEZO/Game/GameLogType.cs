namespace CYMEZO.Game
{
	/// <summary>
	/// Members without an initializer take the previous value plus one, so each region starts at a
	/// pinned hex number and counts up from there.
	/// </summary>
	public enum GameLogType
	{
		///<summary>
		///未知操作
		///</summary>
		Unknown = 0xFF0000,
		///<summary>
		///操作成功
		///</summary>
		Success = 0xFF0001,
		///<summary>
		///操作失败
		///</summary>
		Fail,
		//无权限操作
		InvalidAuthority,
		
		//DEBUG
		DEBUG = 0xFF0009,	
		
		//每一段日志以此开始
		MESSAGESTART = 0xFF0010,

		#region Server & Connections
		///<summary>
		///创建Server(玩家进程及相关)
		///</summary>
		Create = 0x100,
		///<summary>
		///登录失败
		///</summary>
		LoginFailed,
		///<summary>
		///创建Connection
		///</summary>
		LoginResult,
		///<summary>
		///断线重连
		///</summary>
		Relogin,
		/// <summary>
		/// 设置连接信息
		/// </summary>
		SetConnectionInfo,
		/// <summary>
		/// 断开连接
		/// </summary>
		Disconnect,
		/// <summary>
		/// 登出游戏
		/// </summary>
		Logout = 0x106,
		#endregion
		#region GameObject
		/// <summary>
		/// 获得资源
		/// </summary>
		DepositGain = 0x150,
		/// <summary>
		/// 支付资源
		/// </summary>
		DepositPay,
		/// <summary>
		/// 刷新目标
		/// </summary>
		ObjectiveRenew,
		#endregion
		
		#region Gamer
		///<summary>
		///查询玩家信息
		///</summary>
		GamerInfoQuery = 0x200,
		/// <summary>
		/// 获得经验
		/// </summary>
		GamerGainExp,
		/// <summary>
		/// 改变体力
		/// </summary>
		GamerChangeEnergy,
		/// <summary>
		/// 每日更新
		/// </summary>
		GamerDailyRenew,
		/// <summary>
		/// 充值钻石
		/// </summary>
		GamerChargedRMB,
		/// <summary>
		/// 赚取VIP经验
		/// </summary>
		GamerGainVIPExp,
		/// <summary>
		/// 购买月卡
		/// </summary>
		GamerBuyMonthVIP,
		/// <summary>
		/// 购买体力
		/// </summary>
		GamerBuyEnergy,
		/// <summary>
		/// 购买金币
		/// </summary>
		GamerBuyMoney,
		/// <summary>
		/// 体力回复
		/// </summary>
		GamerEnergyRestore,
		/// <summary>
		/// 每日签到
		/// </summary>
		GamerSign = 0x210,
		/// <summary>
		/// 领取在线奖励
		/// </summary>
		GamerGetOnlineReward,
		/// <summary>
		/// 被踢下线
		/// </summary>
		GamerBeKicked,
		/// <summary>
		/// 被封号
		/// </summary>
		GamerBeBanned,
		/// <summary>
		/// 查询玩家详细信息
		/// </summary>
		GamerDetailQuery,
		/// <summary>
		/// 兑换CDKey
		/// </summary>
		GamerExchangedCDKey,
		/// <summary>
		/// 改名
		/// </summary>
		GamerChangeName,
		#endregion
		
		#region Hero
		///<summary>
		///英雄图鉴
		///</summary>
		HeroWikiQuery = 0x300,
		/// <summary>
		/// 增加英雄
		/// </summary>
		HeroAdd,
		/// <summary>
		/// 回收英雄
		/// </summary>
		HeroSell,
		/// <summary>
		/// 合成英雄
		/// </summary>
		HeroMerge,
		/// <summary>
		/// 英雄进化
		/// </summary>
		HeroEvolve,
		/// <summary>
		///英雄升阶
		/// </summary>
		HeroUpgradeRank,
		/// <summary>
		/// 购买栏位
		/// </summary>
		HeroBuyCapacity,
		/// <summary>
		/// 打造英雄
		/// </summary>
		HeroForge,
		/// <summary>
		/// 升级英雄
		/// </summary>
		HeroPowerUp,
		/// <summary>
		/// 英雄技能升级
		/// </summary>
		HeroUpgradeSkill,
		#endregion
		#region Formation
		/// <summary>
		/// 编辑阵型
		/// </summary>
		FormationRenew = 0x400,
		/// <summary>
		/// 编辑防守特性
		/// </summary>
		FormationSetDefenseGroup,
		#endregion
		#region Item
		/// <summary>
		/// 装备物品
		/// </summary>
		ItemEquip = 0x500,
		/// <summary>
		/// 回收物品
		/// </summary>
		ItemSell,
		/// <summary>
		/// 打造物品
		/// </summary>
		ItemForge,
		/// <summary>
		/// 使用物品
		/// </summary>
		ItemUse,
		#endregion
		#region Quest
		/// <summary>
		/// 接受任务
		/// </summary>
		QuestAccept = 0x601,
		/// <summary>
		/// 完成任务
		/// </summary>
		QuestComplete,
		#endregion
		#region Campaign
		/// <summary>
		/// 进入副本
		/// </summary>
		CampaignEnter = 0x700,
		/// <summary>
		/// 自动扫荡
		/// </summary>
		CampaignAuto,
		/// <summary>
		/// 保存战报
		/// </summary>
		CampaignSaveReward,
		/// <summary>
		/// 更新进入记录
		/// </summary>
		CampaignRenewHistory,
		/// <summary>
		/// 查询进入列表
		/// </summary>
		CampaignQueryEntryList,
		#endregion
		#region Mail
		/// <summary>
		/// 邮件列表
		/// </summary>
		MailListQuery = 0x800,
		/// <summary>
		/// 添加邮件列表
		/// </summary>
		MailListAdd,
		/// <summary>
		/// 删除邮件
		/// </summary>
		MailListDelete,
		/// <summary>
		/// 玩家发送邮件
		/// </summary>
		MailAdd,
		/// <summary>
		/// 阅读邮件
		/// </summary>
		MailRead,
		/// <summary>
		/// 领取邮件奖励
		/// </summary>
		MailGetReward,
		#endregion
		#region Shop
		/// <summary>
		/// 查看商店
		/// </summary>
		ShopQuery = 0x900,
		/// <summary>
		/// 购买物品
		/// </summary>
		ShopBuyItem,
		/// <summary>
		/// 刷新商店
		/// </summary>
		ShopRefresh,
		#endregion		
		#region Gacha
		/// <summary>
		/// 抽卡查询
		/// </summary>
		GachaQuery = 0x1000,
		/// <summary>
		/// 进行抽卡
		/// </summary>
		GachaBuy,
		#endregion
		
		#region Arena
		///<summary>
		///竞技场查询
		///</summary>
		ArenaQuery = 0x1200,
		///<summary>
		///查询排行
		///</summary>
		ArenaQueryRank,
		///<summary>
		///查询历史
		///</summary>
		ArenaQueryHistory,
		///<summary>
		///生成竞技场
		///</summary>
		ArenaNew,
		///<summary>
		///生成对像
		///</summary>
		ArenaRefreshOpponent,
		///<summary>
		///被挑战
		///</summary>
		ArenaBeChallenged,
		///<summary>
		///发起挑战
		///</summary>
		ArenaChallenge,
		///<summary>
		///挑战结束
		///</summary>
		ArenaFinishChallenge,
		///<summary>
		///清除CD
		///</summary>
		ArenaCleanCooldown,
		///<summary>
		///竞技场结束
		///</summary>
		ArenaFinish,
		#endregion
		#region Chat
		///<summary>
		///查询公告
		///</summary>
		ChatAnnouncementQuery = 0x1300,
		///<summary>
		///更新公告
		///</summary>
		ChatAnnouncement,
		///<summary>
		///发送频道对话
		///</summary>
		ChatMessage,
		///<summary>
		///查询频道对话
		///</summary>
		ChatMessageQuery,
		///<summary>
		///发送私聊对话
		///</summary>
		ChatWhisper,
		///<summary>
		///查询私聊对话
		///</summary>
		ChatWhisperQuery,
		///<summary>
		///刷新每日聊天次数
		///</summary>
		DailyChatTimesUpdate,
		#endregion
		#region Reward
		/// <summary>
		/// 添加奖励资格
		/// </summary>
		RewardAdd = 0x1400,
		/// <summary>
		/// 移除奖励资格
		/// </summary>
		RewardRemove,
		/// <summary>
		/// 查询奖励领取历史
		/// </summary>
		RewardHistoryQuery,
		/// <summary>
		/// 添加奖励最近领取记录
		/// </summary>
		RewardHistoryAdd,
		/// <summary>
		/// 领取奖励
		/// </summary>
		RewardGet,
		#endregion
		#region Social
		///<summary>
		///好友列表
		///</summary>
		SocialFriendListQuery = 0x1500,
		///<summary>
		///申请列表
		///</summary>
		SocialApplyListQuery,
		///<summary>
		///接受申请
		///</summary>
		SocialFriendAccept,
		///<summary>
		///拒绝申请
		///</summary>
		SocialFriendDecline,
		///<summary>
		///增加好友申请
		///</summary>
		SocialFriendAdd,
		///<summary>
		///移除好友
		///</summary>
		SocialFriendRemove,
		///<summary>
		///查询黑名单
		///</summary>
		SocialBlackListQuery,
		///<summary>
		///更改黑名单
		///</summary>
		SocialBlackListChange,
		#endregion
		#region Battle
		///<summary>
		///战斗结果
		///</summary>
		BattleResult = 0x2000,
		#endregion
		#region Ladder
		/// <summary>
		/// 竞技排名
		/// </summary>
		LadderQuery_Arena = 0x2100,
		/// <summary>
		/// 关卡数排名
		/// </summary>
		LadderQuery_Level = 0x2101,
		/// <summary>
		/// 阵容强度排名
		/// </summary>
		LadderQuery_Strength = 0x2102,
		/// <summary>
		/// 充值钻石最多
		/// </summary>
		LadderQuery_ChargeRMB = 0x2103,
		/// <summary>
		/// 消费钻石最多
		/// </summary>
		LadderQuery_ConsumeRMB = 0x2104,
		#endregion
		#region SpecialActivity
		/// <summary>
		/// 查询特殊活动列表
		/// </summary>
		SpecialActivityListQuery = 0x3000,
		/// <summary>
		/// 特殊活动 - 检查活动刷新
		/// </summary>
		SpecialActivityRenew,
		/// <summary>
		/// 特殊活动 - 领取奖励
		/// </summary>
		SpecialActivityGetReward,
		/// <summary>
		/// 特殊活动 - 查询每日抽卡信息
		/// </summary>
		SpecialActivityQueryDailyGacha,
		/// <summary>
		/// 特殊活动 - 每日抽卡
		/// </summary>
		SpecialActivityDailyGacha,
		/// <summary>
		/// 特殊活动查询(760)
		/// </summary>
		SpecialActivityQuery,
		#endregion
		#region Legend
		/// <summary>
		/// 领取英雄副本奖励
		/// </summary>
		LegendCampaignFinish = 0x3101,
		/// <summary>
		/// 获取副本列表
		/// </summary>
		LegendCampaignEnter,
		/// <summary>
		/// 挑战成功后领取英雄副本箱子奖励
		/// </summary>
		LegendCampaignChestOpen,
		/// <summary>
		/// 挑战成功后领取英雄箱子奖励
		/// </summary>
		LegendChestOpen,

		/// <summary>
		/// 重置英雄副本
		/// </summary>
		LegendReset,

		#endregion
		#region Tower
		/// <summary>
		/// 进入爬塔界面
		/// </summary>
		TowerEnter = 0x3201,
		/// <summary>
		/// 获取爬塔副本信息
		/// </summary>
		TowerBattleEnter,
		/// <summary>
		/// 结束战斗
		/// </summary>
		TowerFinish,
		/// <summary>
		/// 重置爬塔
		/// </summary>
		TowerReset,
		/// <summary>
		/// 领取爬塔箱子奖励
		/// </summary>
		TowerChestOpen,
		#endregion		
		
		#region Pay
		/// <summary>
		/// 设置支付方式
		/// </summary>
		SetChargeAPI = 0xCC01,
		/// <summary>
		/// 开始订单
		/// </summary>
		PaymentCreated = 0xDD01,
		/// <summary>
		/// 支付完成
		/// </summary>
		PaymentDone,
		#endregion
		#region Others
		///<summary>
		///查询账号信息
		///</summary>
		PassportInfo = 0xDD03,
		/// <summary>
		/// 账号快速登录
		/// </summary>
		PassportFastLogin,
		#endregion
		
		#region GM
		/// <summary>
		/// 查询服务器信息
		/// </summary>
		GMQueryServer = 0xFF00,
		/// <summary>
		/// 查询活动列表信息
		/// </summary>
		GMQueryActivityList,
		/// <summary>
		/// 查询特殊活动列表
		/// </summary>
		GMQuerySpecialActivityList,
		/// <summary>
		/// 查询副本入口列表
		/// </summary>
		GMQueryCampaignEntryList,
		/// <summary>
		/// 查询商店信息
		/// </summary>
		GMQueryShopList,
		/// <summary>
		/// GM重载源数据
		/// </summary>
		GMReloadSource,
		/// <summary>
		/// 允许发送DEBUG
		/// </summary>
		GMAllowDEBUG,
		/// <summary>
		/// 查询玩家信息
		/// </summary>
		GMQueryGamer,
		/// <summary>
		/// 查询封号
		/// </summary>
		GMQueryBanList,
		/// <summary>
		/// 兑换CD-KEY(GM作为APP使用)
		/// </summary>
		GMExchangeCDKey,
		/// <summary>
		/// 查询玩家详细信息
		/// </summary>
		GMQueryGamerDetail = 0xFF10,
		/// <summary>
		/// 查询抽卡数据
		/// </summary>
		GMQueryGachaDataList,
		/// <summary>
		/// 查询任务数据
		/// </summary>
		GMQueryQuestList,
		#endregion
	}
}
