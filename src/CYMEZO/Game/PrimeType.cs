namespace CYMEZO.Game
{
	/// <summary>
	/// 英雄主属性
	/// </summary>
	public enum PrimeType
	{
		/// <summary>
		/// Unknown is 0 and Strength starts at 1, unlike CharacterType, where POWER is 0.
		/// </summary>
		Unknown = 0,
		Strength,
		Agility,
		Intelligence
	}
}
