namespace efx
{
	/// <summary>
	/// Every loop,invoke this method to get the new speed.
	/// </summary>
	public delegate float GetSpeed(int turn);
}
