namespace CYMEZO.Game
{
	/// <summary>
	/// 玩家与服务器交易事务的类型
	/// * 一些交易必需的验证和处理需要
	/// </summary>
	public enum TransactionType
	{
		/// <summary>
		/// ChargeRMB is pinned at 1 and the rest follow, ending with RefundRMB at 6.
		/// </summary>
		Unknown = 0,
		ChargeRMB = 1,		//充值 充值相关数据 要求服务器验证
		AddReward,			//增加奖励 客户端要求发奖 服务器设置Gamer相应Objective状态为可完成
		AddFriend,			//好友请求 验证不可对自身进行
		UpdateObjective,	//完成任务
		AddMail,			//发送邮件 玩家之间发送邮件
		RefundRMB			//退回钻石(欠缺支付安全验证时使用)
	}
}
