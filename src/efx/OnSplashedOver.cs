namespace efx
{
	/// <summary>
	/// On splashed over.
	/// </summary>
	public delegate void OnSplashedOver();
}
