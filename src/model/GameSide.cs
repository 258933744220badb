namespace model
{
	/// <summary>
	/// 对战双方
	/// </summary>
	public enum GameSide
	{
		/// <summary>
		/// Values are explicit; attacker is 0 and neutral is 2.
		/// </summary>
		attacker = 0,
		defencer = 1,
		neutral = 2
	}
}
