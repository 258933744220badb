namespace CYMEZO.Game
{
	/// <summary>
	/// 掉落类型
	/// </summary>
	public enum DropRateType
	{
		Unknown						= 0,
		/// <summary>
		/// Only value besides Unknown.
		/// </summary>
		Campaign					= 1,	// 关卡掉落（废弃）
	}
}
