namespace efx
{
	/// <summary>
	/// The callback,called when the movement over.
	/// </summary>
	public delegate void OnMoveOver();
}
