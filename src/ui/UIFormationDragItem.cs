using UnityEngine;
using System.Collections.Generic;

namespace ui
{
	/// <summary>
	/// A hero head on the formation table that can be dropped onto a UIFormationDragDropContainer.
	/// Dropping it on a slot another head owns swaps the two; either way the registered callback
	/// is told the table changed. Dropped anywhere else, it goes back to its own slot.
	/// </summary>
	public class UIFormationDragItem : UIDragDropItem
	{
		private static List<UIFormationDragItem> items = new List<UIFormationDragItem> ();

		public UIFormationDragDropContainer ownerContainer;
		public UIFormationDragDropContainer lastContainer;

		protected OnEvent updateChange;

		void Awake ()
		{
			items.Add (this);
		}

		void OnDestroy ()
		{
			items.Remove (this);
		}

		public void registerUpdateChange (OnEvent updateChange)
		{
			this.updateChange = updateChange;
		}

		/// <summary>
		/// Puts the head on the slot it owns.
		/// </summary>
		public void reposion ()
		{
			if (ownerContainer != null) {
				transform.position = ownerContainer.transform.position;
			}
		}

		protected override void OnDragDropRelease (GameObject surface)
		{
			UIFormationDragDropContainer container = surface != null ? surface.GetComponent<UIFormationDragDropContainer> () : null;
			if (container != null && container != ownerContainer) {
				foreach (UIFormationDragItem other in items) {
					if (other != this && other.ownerContainer == container) {
						other.lastContainer = container;
						other.ownerContainer = ownerContainer;
						other.reposion ();
						break;
					}
				}
				lastContainer = ownerContainer;
				ownerContainer = container;
			}
			reposion ();
			if (container != null && updateChange != null) {
				updateChange (null);
			}
			base.OnDragDropRelease (surface);
		}
	}
}
