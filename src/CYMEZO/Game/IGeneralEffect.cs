/*
 * Applies an effect to a Gamer from string values, returning a bool.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IGeneralEffect
	{
		bool ApplyEffect(Gamer gamer, List<string> methodValues);
	}
}
