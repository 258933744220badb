namespace CYMEZO.Game
{
	/// <summary>
	/// 战斗类型
	/// </summary>
	public enum BattleType
	{
		/// <summary>
		/// 0 means unspecified; the other values match the battle modes.
		/// </summary>
		Unknown						= 0,	// 未指定
		Campaign					= 1,	// 关卡战斗
		Arena						= 2,	// 竞技场战斗
		Legend						= 3,	// 勇者之路
		Tower						= 4		// 爬塔
	}
}
