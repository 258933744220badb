namespace efx
{
	/// <summary>
	/// Get scale.
	/// </summary>
	public delegate float GetScale(int turn);
}
