namespace CYMEZO.Game
{
	/// <summary>
	/// 周模式
	/// </summary>
	public enum WeekMode
	{
		/// <summary>
		/// Week modes have fixed values from 0 to 4, and Regular is the zero default.
		/// </summary>
		Regular = 0,
		SingleWeek = 1,
		DoubleWeek = 2,
		FirstWeekOfMonth = 3,
		LastWeekOfMonth = 4
	}
}
