/*
 * Two enums whose zero members, FullReward and None, are their default values.
 */
namespace CYMEZO.Game
{
	public enum AddicateStatus
	{
		FullReward					= 0,
		HalfReward					= 1,
		NoReward					= 2,
	}

	public enum AddicateValidationStatus
	{
		None						= 0,
		Children					= 1,
		Adult						= 2,
	}
}
