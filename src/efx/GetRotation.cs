namespace efx
{
	/// <summary>
	/// Get rotation.
	/// </summary>
	public delegate float GetRotation(int turn);
}
