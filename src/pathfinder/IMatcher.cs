/*
 * Predicate contract that reports whether a battle unit matches.
 */
using model;

namespace pathfinder
{
	public interface IMatcher
	{
		bool matches (IBattleUnit attackable);
	}
}
