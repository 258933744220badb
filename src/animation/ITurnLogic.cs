namespace animation
{
	/// <summary>
	/// Interface for object like BasicLogic.
	/// </summary>
	public interface ITurnLogic
	{
		/// <summary>
		/// Receives the turn number as an int on each turn.
		/// </summary>
		void onTurn(int turn);
	}
}
