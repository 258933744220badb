/*
 * Declares an intro-system action with one parameterless act method.
 */
namespace OBRONEX.IntroSystem
{
public interface IAction{
	void act();
}
}
