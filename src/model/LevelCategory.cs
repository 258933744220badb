namespace model
{
	/**
	 * LevelCategory. Not used currently.
	 */
	public enum LevelCategory
	{
		/// <summary>
		/// NONE is 2, not 0, so an unset category reads as NORMAL.
		/// </summary>
		NORMAL,
		ACTIVE,
		NONE
	}
}
