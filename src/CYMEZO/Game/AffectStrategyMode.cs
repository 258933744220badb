/*
 * Two modes, Always at 0 and Once at 1; Always is the default value.
 */
namespace CYMEZO.Game
{
	public enum AffectStrategyMode
	{
		Always						= 0,
		Once						= 1,
	}
}
