/*
 * Callback that takes a single battle unit and returns nothing.
 */
using model;

namespace pathfinder
{
	public delegate void IterateOccupied(IBattleUnit target);
}
