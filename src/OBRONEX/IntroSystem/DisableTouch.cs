/*
 * Declares DisableTouch, a delegate that takes no arguments and returns void.
 */
namespace OBRONEX.IntroSystem
{
	public delegate void DisableTouch();
}
