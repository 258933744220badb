/*
 * A parameterless delegate type with a void return, used as a turn handler.
 */
namespace animation
{
	public delegate void TurnHandler();
}
