namespace view.ui
{
	/// <summary>
	/// Box types for MessageBoxManager.Choose that ask the player to buy something; any type
	/// other than 1 and -1 shows a yes/no pair.
	/// </summary>
	public enum QueryType
	{
		BUY_WINE = 2
	}
}
