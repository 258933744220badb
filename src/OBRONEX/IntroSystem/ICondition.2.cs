/*
 * Declares a condition matched against a step number and a UI identifier, plus a completion hook.
 */
namespace OBRONEX.IntroSystem
{
	public interface  ICondition
	{
		bool match(int step, string UIID);
		
		void onConditionOver();
	}
}
