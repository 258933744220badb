/*
 * Contract with a single parameterless void method for claiming a reward.
 */
namespace model.mail
{
	public interface IReward
	{
		void getReward ();
	}
}
