namespace efx
{
	/// <summary>
	/// Loading type.
	/// </summary>
	public enum LoadingType
	{
		/// <summary>
		/// OPEN is implicitly 0, so an unset loading type opens.
		/// </summary>
		OPEN,// door opening
		CLOSE// door closing
	}
}
