namespace efx
{
	/// <summary>
	/// After rotation.
	/// </summary>
	public delegate void AfterRotation();
}
