/*
 * Two filter strategies, numbered zero and one in declared order.
 */
namespace model.skill
{
	public enum FilterStrategyEnum
	{
		IN_RANGE_AWAYS,
        IN_RANGE_ONCE
	}
}
