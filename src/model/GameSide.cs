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
		neutral = 2,
		/// <summary>
		/// Other names of the two sides: the attacker stands on the left (it advances toward higher
		/// x), is the player's side and is drawn blue; the defencer stands on the right.
		/// </summary>
		LEFT = attacker,
		RIGHT = defencer,
		left = attacker,
		right = defencer,
		player = attacker,
		GAME_SIDE_BLUE = attacker
	}
}
