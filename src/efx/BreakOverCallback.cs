/*
 * A parameterless delegate with no return value, invoked as a callback.
 */
namespace efx
{
	public delegate void BreakOverCallback();
}
