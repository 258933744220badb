namespace CYMEZO.Game
{
	public enum LadderType
	{	
		/// <summary>
		/// Numbers are explicit and skip 2, and there is no member for 0.
		/// </summary>
		Level = 1,			//关卡进度
		Strength = 3,		//阵容强度
		ChargeRMB = 4,		//充值最大值
		ConsumeRMB = 5,		//消费最大值
	}
}
