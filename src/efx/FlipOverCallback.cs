namespace efx
{
	/// <summary>
	/// The callback.called during flipping.
	/// </summary>
	public delegate void FlipOverCallback();
}
