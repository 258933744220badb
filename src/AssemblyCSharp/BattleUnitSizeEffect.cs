/*
 * Declares a class with no state whose only member is an empty constructor.
 */
using COTK.Models;
using utils;

namespace AssemblyCSharp
{
	public class BattleUnitSizeEffect 
	{
		public BattleUnitSizeEffect ()
		{
		}
	}
}
