/*
 * Exposes a settable list of integers naming the items an implementer requires.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IItemRequirement
	{
		List<int> RequireItemList
		{ get; set; }
	}
}
