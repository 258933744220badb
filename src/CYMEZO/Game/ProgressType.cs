namespace CYMEZO.Game
{
	/// <summary>
	/// 工作,任务,成就的进度的类型
	/// </summary>
	public enum ProgressType
	{
		/// <summary>
		/// Unknown is 0, then Quest is 1, Achievement 2 and SpecialActivity 3.
		/// </summary>
		Unknown = 0,
		Quest = 1,
		Achievement,
		SpecialActivity
	}
}
