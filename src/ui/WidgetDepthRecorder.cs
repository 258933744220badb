/*
 * Snapshots and restores NGUI widget depths across a GameObject hierarchy. CreateDepthRecorderRoot
 * builds a tree mirroring the children, recording each object's name and widget depth (0 when it
 * has no widget). RestoreDepth walks the live hierarchy and writes the recorded depths back,
 * matching children by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ui
{
	public class WidgetDepthRecorder
	{
		public string name;
		public int depth;
		public List<WidgetDepthRecorder> children = new List<WidgetDepthRecorder>();
		
		public static WidgetDepthRecorder CreateDepthRecorderRoot(GameObject root)
		{
			if (root != null)
			{
				WidgetDepthRecorder result = new WidgetDepthRecorder();
				result.name = root.name;
				
				if (root.GetComponent<UIWidget>() != null)
				{
					result.depth = root.GetComponent<UIWidget>().depth;
				}
				
				for (int i = 0; i < root.transform.childCount; i++)
				{
					result.children.Add(CreateDepthRecorderRoot(root.transform.GetChild(i).gameObject));
				}
				
				return result;
			}
			
			return null;
		}
		
		public void RestoreDepth(GameObject root)
		{
			if(root != null && root.name == name)
			{
				UIWidget widget = root.GetComponent<UIWidget>();
				
				if (widget != null)
				{
					widget.depth = depth;
				}
				
				int traversedIndex = 0;
				
				for (int i = 0; i < root.transform.childCount; i++)
				{
					var child = root.transform.GetChild(i);
					
					// The search resumes from the last match, so children are matched in order and
					// renamed or removed ones are skipped. A child without a UIWidget is not
					// descended into.
					for (int j = traversedIndex; j < children.Count; j++)
					{
						if (children[j].name == child.name)
						{
							if (child.GetComponent<UIWidget>() != null)
							{
								child.GetComponent<UIWidget>().depth = children[j].depth;
								
								children[j].RestoreDepth(child.gameObject);
								
								traversedIndex = j;
								
								break;
							}
						}
					}
				}
			}
		}
	}
}
