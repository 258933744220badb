namespace CYMEZO.Game
{
	/// <summary>
	/// 玩家登出的原因
	/// </summary>
	public enum LogoutType
	{
		/// <summary>
		/// Unknown is 0, and the six reasons run from Timeout at 1 to Normal at 6.
		/// </summary>
		Unknown = 0,
		Timeout,
		Disconnect,
		Kick,
		Shutdown,
		Ban,
		Normal
	}
}
