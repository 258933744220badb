/*
 * Turns each formation attribute into a modifier pair in table order; a null formation gives an
 * empty array.
 */
using OBRONEX.BattleModel;
using COTK.Models;

namespace COTK.Helpers
{
	public static class FormationHelpers
	{
		public static AttrModifierPair[] GetAmplifierOfFormation(this CYMEZO.Game.FormationSource formationSrc)
		{
			if (formationSrc != null) {
				AttrModifierPair[] attrs = new AttrModifierPair[formationSrc.AttributeTable.Count];
				int count = 0;
				foreach (var attr in formationSrc.AttributeTable) {
					int attrIndex = AttributeHelpers.GetAttributeIndex (attr.Type);

					attrs [count] = new AttrModifierPair ();
					attrs [count].attrIndex = attrIndex;
					attrs [count].value = (int)attr.PercentageValue;
					// The multiplier is 1 plus the percentage over 100, e.g. 15 gives 1.15 and -10
					// gives 0.9.
					attrs [count].modifier = new LinearModifier (0, 1.0f + (float)(attr.PercentageValue / 100.0), 0);
					
					count++;
				}
				return attrs;
			}
			return new AttrModifierPair[0];
		}
	}
}
