/*
 * Lifecycle of an animation state: not activated, running, paused, then over.
 */
namespace animation.anims
{
	public enum StateStatus
	{
		NOTACTIVATED,
		RUNNING,
		PAUSED,
		OVER
	}
}
