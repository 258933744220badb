namespace CYMEZO.Game
{
	/// <summary>
	/// 特殊活动的类型
	/// </summary>
	public enum SpecialActivityType
	{
		/// <summary>
		/// Normal is 0, so an unset type means an activity with no special function.
		/// </summary>
		Normal = 0,/// <summary> 没有特殊功能的活动 </summary>
		DailyGacha,/// <summary> 每日特卡 </summary>
		ContinuousLogin /// <summary> 连续登陆 </summary>
	}
}
