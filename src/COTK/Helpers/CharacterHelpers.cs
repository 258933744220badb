/*
 * Sums item attribute values from item source records, either into a character's base values or as
 * a total for one attribute index.
 */
using System.Collections.Generic;
using OBRONEX.BattleModel;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK.Helpers
{
	public static class CharacterHelpers
	{
		/// <summary>
		/// Adds onto the current values, so a second call adds the equipment bonus again; attribute
		/// types without an index are skipped.
		/// </summary>
		public static void EquiptItems(this Character character, List<Item> items)
		{
			foreach (Item item in items)
			{
				ItemSource itemSource = SourceCache<ItemSource>.GetSource(item.ItemID);
				foreach(AttributeValue attr in itemSource.AttributeTable)
				{
					var type = attr.Type;
					int attributeIndex = AttributeHelpers.GetAttributeIndex (type);
					if (attributeIndex >= 0) {
						character.SetAttributeOrgValue(attributeIndex, attr.Value+character.GetAttributeOrgValue(attributeIndex));
					}
				}
			}
		}

		/// <summary>
		/// Returns zero when no item carries that attribute.
		/// </summary>
		public static int GetItemAttribute(this List<Item> items, int characterAttrIndex)
		{
			int value = 0;
			foreach (Item item in items)
			{
				ItemSource itemSource = SourceCache<ItemSource>.GetSource(item.ItemID);
				foreach(AttributeValue attr in itemSource.AttributeTable)
				{
					var type = attr.Type;
					int attributeIndex = AttributeHelpers.GetAttributeIndex (type);
					if(attributeIndex == characterAttrIndex)
						value += attr.Value;
				}
			}
			return value;
		}
	}
}
