namespace CYMEZO.Game
{
	/// <summary>
	/// Every member has an explicit value from 0 to 8, so reordering lines keeps the numbers.
	/// </summary>
	public enum GameTriggerType
	{
		None = 0,
		AcceptQuest = 1,// 接取任务
		CompleteQuest = 2,// 完成任务
		SpecialActivityStart = 3, // 特殊活动开启
		SpecialActivityEnd = 4,// 特殊活动关闭
		
		/// <summary>
		/// 特殊活动 - 特殊活动的每一个Tick.(比如每日抽卡本身就是响应这个激活的)
		/// 如来自每日抽卡的抽奖激活 - 抽了几张获得相应的奖品
		/// </summary>
		SpecialActivityTick = 5,
		
		/// <summary>
		/// 特殊活动 - 刷新操作 - 如果活动有多个奖励可选 激活这个方法随机给与奖励
		/// </summary>
		SpecialActivityRenew = 6,
		
		JoinActivity = 7,// 参加活动
		FinishActivity = 8// 完成活动
	}
}
