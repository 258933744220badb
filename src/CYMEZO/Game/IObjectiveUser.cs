/*
 * Links a source ID with a settable list of Objective entries.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IObjectiveUser
	{
		int SourceID
		{ get; set; }
		
		List<Objective> ObjectiveList
		{ get; set; }
	}
}
