namespace OBRONEX.IntroSystem
{
	/// <summary>
	/// The kind of information an IConditionResource is asked about.
	/// </summary>
	public enum InfoType
	{
	}
}
