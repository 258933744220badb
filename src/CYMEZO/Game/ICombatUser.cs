/*
 * Exposes a settable list of AttributeValue entries as an attribute table.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface ICombatUser
	{
		List<AttributeValue> AttributeTable
		{ get; set; }
	}
}
