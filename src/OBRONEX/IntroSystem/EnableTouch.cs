/*
 * Declares EnableTouch, a delegate that takes no arguments and returns void.
 */
namespace OBRONEX.IntroSystem
{
	public delegate void EnableTouch();
}
