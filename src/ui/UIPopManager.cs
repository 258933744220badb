/*
 * Lifts popup window panels into stacked depth layers and later puts them back. pushWindows stores
 * a panel and its parent panels with their first depths, adds a shared running base to each, and
 * pushes them as one group. popWindows restores one group and moves every later group down one
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ui
{

	public class UIPopManager
	{
		/// <summary>
		/// Keeps a panel's depth from before pushWindows changed it, so popWindows can put it back.
		/// </summary>
		protected struct DepthRecord
		{
			public int orgDepth;
			public UIPanel panel;
			public DepthRecord (int orgDepth, UIPanel panel)
			{
				this.orgDepth = orgDepth;
				this.panel = panel;
			}
		}
	
		private static readonly int MIN_DEPTH = 100;
		private static readonly int DEPTH_STEP = 50;
		protected Stack<Stack<DepthRecord>> popList;
		private static UIPopManager INSTANCE;
		private int topDepth;

		private UIPopManager ()
		{
			popList = new Stack<Stack<DepthRecord>> ();
		}

		public static UIPopManager getInstence ()
		{
			if (INSTANCE == null) {
				INSTANCE = new UIPopManager ();
			}
			return INSTANCE;
		}
	
		public void setPanelWindowsTop (UIPanel toPush)
		{
			// Sets the depth directly with no record, so popWindows never resets this panel.
			toPush.depth = topDepth + DEPTH_STEP + 1;
		}
	
		public void pushWindows (UIPanel toPush)
		{
			Stack<DepthRecord> subList = new Stack<DepthRecord> ();
			List<DepthRecord> tmpList = new List<DepthRecord> ();
			GameObject obj = toPush.gameObject;
			while (obj != null && obj.transform.parent != null) {
				UIPanel tmpPanel = obj.GetComponent<UIPanel> ();
				if (tmpPanel != null) {
					DepthRecord tmpDepth = new DepthRecord (tmpPanel.depth, tmpPanel);
					tmpList.Add (tmpDepth);
				}
				obj = obj.transform.parent.gameObject;
			}
			if (topDepth < MIN_DEPTH) {
				topDepth = MIN_DEPTH;
			}
			// Going from the outermost parent inward leaves toPush's own panel on top of the
			// group. Example: a first push at depth 5 becomes 105 and topDepth becomes 150. A
			// second push at depth 3 becomes 153.
			for (int i = tmpList.Count - 1; i >= 0; i--) {
				tmpList [i].panel.depth += topDepth;
				subList.Push (tmpList [i]);
			}
			if (subList.Count > 0) {
				popList.Push (subList);
			}
				
			topDepth += DEPTH_STEP;
		}
	
		public void popWindows (UIPanel toPop)
		{
			if(checkCanPop(toPop))
			{
			Stack<Stack<DepthRecord>> tmpList = new Stack<Stack<DepthRecord>> ();
			while(popList.Count>0)
			{
			Stack<DepthRecord> subStack = popList.Pop();
			DepthRecord tmpTopDepth=subStack.Peek();
			
				if (tmpTopDepth.panel != null && tmpTopDepth.panel == toPop) {
					while(subStack.Count > 0)
					{
					    DepthRecord tmpDepth = subStack.Pop ();
						tmpDepth.panel.depth = tmpDepth.orgDepth;
					}
					// Later groups drop one step, as 153 goes back to 103.
					foreach (Stack<DepthRecord> upperStack in tmpList) {
						foreach (DepthRecord upperDepth in upperStack) {
							if (upperDepth.panel != null) {
								upperDepth.panel.depth -= DEPTH_STEP;
							}
						}
					}
					topDepth -= DEPTH_STEP;
					if (topDepth < MIN_DEPTH) {
						topDepth = MIN_DEPTH;
					}
					break;
				} else {
					tmpList.Push(subStack);
				}
			}
			// Popping tmpList back in turn puts the skipped groups back in their first order.
			while(tmpList.Count>0)
			{
				Stack<DepthRecord> tmpStack = tmpList.Pop();
				popList.Push(tmpStack);
			}
			}
		}
	
		private bool checkCanPop (UIPanel toPop)
		{
			// Only a group's top record is matched, so only the panel given to pushWindows can pop
			// its group.
			foreach (Stack<DepthRecord>subStack in popList) {
				DepthRecord tmpTopDepth = subStack.Peek ();
				if (tmpTopDepth.panel != null && tmpTopDepth.panel == toPop) {
						return true;
				}
			}
			return false;
		}
	
	}

}
