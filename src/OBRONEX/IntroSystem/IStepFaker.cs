/*
 * Declares a step faker with parameterless StepInto and StepOver methods.
 */
namespace OBRONEX.IntroSystem
{
	public interface IStepFaker
	{
		void StepInto();
		
		void StepOver();
	}
}
