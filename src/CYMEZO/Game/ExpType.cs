namespace CYMEZO.Game
{
	/// <summary>
	/// 经验类型
	/// </summary>
	public enum ExpType
	{
		/// <summary>
		/// Curve is 0, ahead of the real experience kinds.
		/// </summary>
		Curve						= 0,
		Gamer						= 1,	// 玩家级
		VIP							= 2,	// VIP级
		Skill						= 3,	// 技能级
	}
}
