/*
 * Bundles an Item with an int status; as a struct, assignment copies both fields.
 */
using UnityEngine;
using CYMEZO.Game;

namespace view.ui
{
	public struct ItemSlotStatus
	{

		public Item item;
		public int status;
		public ItemSlotStatus(Item item,int status){
			this.item = item;
			this.status = status;
		}
	}
}
