/*
 * Four reward categories, numbered implicitly from zero in declared order.
 */
namespace model.mail
{
	public enum RewardType
	{
		HeroReward,
		ArenaPointReward,
		ResourceReward,
		HeroRewardWithLevel
	}
}
