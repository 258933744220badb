/*
 * Declares a hero filter that maps a hero list to the heroes it matches and describes itself.
 */
using System.Collections.Generic;
using CYMEZO.Game;

namespace COTK.Models.HeroCondition
{
	public interface HeroCondition
	{
		List<Hero> FilterMatched(List<Hero> heroes);
		
		string GetDescription();
	}
}
