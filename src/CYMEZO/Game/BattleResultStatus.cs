namespace CYMEZO.Game
{
	/// <summary>
	/// 战斗结果状态
	/// </summary>
	public enum BattleResultStatus : int
	{
		/// <summary>
		/// 0 means unspecified.
		/// </summary>
		None						= 0,	// 未指定
		Win							= 1,	// 胜利
		Lose						= 2,	// 失败
		Draw						= 3,	// 平局
	}
}
