/*
 * Pairs an effect ID and string values with a read-only EffectSource.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IEffectUser
	{
		int EffectID
		{ get; set; }
		
		List<string> EffectValues
		{ get; set; }
		
		EffectSource Data
		{ get; }
	}
}
