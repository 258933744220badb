namespace efx
{
	/// <summary>
	/// The callback,called when the frame changes.
	/// </summary>
	public delegate void OnFrame();
}
