namespace Utils.Notifier
{
	/// <summary>
	/// 红点消息检查类型
	/// </summary>
	public enum CheckType
	{
		/// <summary>
		/// Values are explicit and contiguous from 0 to 22, so the next type takes 23.
		/// </summary>
		CHECK_EQUIPMENT = 0, //装备有强化精炼，检查侧边栏需要检查装备
		CHECK_SIDEMENU = 1, //侧边栏检查【包含所有子系统的集合检查】 单个子系统 可忽略

		CHECK_ACTIVITY = 2, //特殊活动红点检测
		CHECK_MAIL = 3, //邮箱红点检测
		CHECK_GACHA = 4, //抽卡红点检测
		CHECK_NQUEST = 5, //主线任务
		CHECK_DQUEST = 6, //日常任务
		CHECK_ONLINEREWARD = 7, //在线时间奖励
		CHECK_ACTIVITYREWARD = 8, //活动列表中的奖励可以领取
		CHECK_SIGNIN = 9, //签到
		CHECK_LOGINREWARD = 10, //分日奖励
		CHECK_DALIYGACHAREWARD = 11, //每日抽卡领取奖励
		CHECK_CHARGEREWARD = 12, //累计充值领取奖励
		CHECK_SPREWARD = 13, //特殊问题领取的奖励
		CHECK_HEROCHIPS = 14, //英雄有材料可转
		CHECK_EQUIPCHIPS = 15, //装备有材料可转
		CHECK_LEVELREWARD = 16, //等级奖励
		CHECK_REWARD = 17, //其他奖励
		CHECK_SPOPEN = 18, //专长副本 根据开启时间检测是否有开放
		CHECK_DALIYCHARGE = 19, //每日充值
		CHECK_OPENLOGIN = 20, //开服登陆福利
		CHECK_SPLIMITGACHA = 21, // 活动中限定抽卡奖励
		/// <summary>
		/// New badge checks should continue the explicit numbering to keep it gap-free.
		/// </summary>
		CHECK_PRIVATECHAT = 22 //有未读的私聊信件
	}
}
