/*
 * Contract with one parameterless void method, onTrigger.
 */
namespace model.skill
{
	public interface IOnTrigger
	{
		void onTrigger();
	}
}
