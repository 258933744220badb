/*
 * Finds a scene Transform from a path of child names and active-child indexes. The constructor
 * turns a slice of string entries into the path, reading entries such as "idx-2" as an index.
 * locateTransform walks the path from a root found by name and logs where it stops when a node is
 * missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace OBRONEX.IntroSystem
{
	public class TransformLocator
	{
		public List<object> pathNode = new List<object>();
		
		public TransformLocator(string[] focusPath, int offset, int len)
		{
			// Uses entries offset to offset+len-1; for example, {"Root","idx-1","Btn"} with offset
			// 0 and len 3 gives the path Root, 1, Btn.
			for(int idx = offset; idx < (offset + len);++idx)
			{
				string node = focusPath[idx];
				if(node.StartsWith("idx-"))
				{
					string nodeIdx = node.Remove(0,4);//idx-
					int index = int.Parse(nodeIdx);
					AddNodeIdx(index);
				}else
				{
					AddNodeName(node);
				}
			}
			
		}

		public void AddNodeIdx(int nodeIdx)
		{
			// An index needs a parent whose children it counts, so it is dropped with a log when
			// the path is still empty.
			if(pathNode.Count > 0)
			{
				pathNode.Add(nodeIdx);
			}else
			{
				Debug.Log("add node index to an empty list");
			}
		}
		
		public void AddNodeName(string nodeName)
		{
			pathNode.Add(nodeName);
		}
		
		private string ConcatStrings(List<object> strs)
		{
			string str = string.Empty;
			foreach(object s in strs)
			{
				if(s is string)
				{
					// Every entry ends with '-', as in "Root-1-Btn-".
					str += s as string + "-";	
				}else if(s is int)
				{
					str += ((int)s).ToString() + "-";
				}
			}

			return str;
		}
		
		/// <summary>
		/// Locates the transform.
		/// 根据集合中的节点路径查找 Transform
		/// </summary>
		/// <returns>The transform.</returns>
		public Transform locateTransform()
		{
			if(pathNode.Count > 0)
			{
				var rootGo = GameObject.Find(pathNode[0] as string);
				if(rootGo == null) Debug.LogError("stop at root: " + pathNode[0]);
				var temp = rootGo;
				for(int idx = 1;idx < pathNode.Count;++idx)
				{
					//如果路径节点是整数，那么取当前查询节点的第n个激活节点
					if(pathNode[idx] is int)
					{
						var index = (int)pathNode[idx];
						if(temp != null)
						{
							var found = false;
							// Only children active in themselves are counted. For example, with
							// children A active, B inactive and C active, index 1 gives C.
							if(index < temp.transform.childCount && index >= 0)
							{
								var activeIndex = 0;
								for(int i =0;i < temp.transform.childCount;++i)
								{
									if(temp.transform.GetChild(i).gameObject.activeSelf)
									{
										if(activeIndex == index)
										{
											found = true;
											temp = temp.transform.GetChild(i).gameObject;
										}
										
										activeIndex++;
									}
								}
								
							}
							if(!found){Debug.LogError(string.Format("locator stop at : index-{0}", index));return null;}
						}
					}else if(pathNode[idx] is string)
					{
						var name = pathNode[idx] as string;
						if(temp != null)
						{
							bool found = false;
							GameObject nodeFound = null;
							for(int i = 0; i < temp.transform.childCount;++i)
							{
								if(temp.transform.GetChild(i).name.Equals(name))
								{
									found = true;
									var isActive = temp.transform.GetChild(i).gameObject.activeSelf;
									nodeFound = temp.transform.GetChild(i).gameObject;
									// The first active child of that name wins; if all of them are
									// inactive, the last one of that name is kept.
									if(isActive){break;}
								}
							}
							
							temp = nodeFound;
							if(!found){Debug.Log("locate target: " + ConcatStrings(pathNode));Debug.LogError(string.Format("locator stop at : {0}", name));return null;}
						}
					}
				}
				
				
				if(temp != null)
				{
					Debug.Log("locate success: " + ConcatStrings(pathNode));
					return temp.transform;
				}
			}

			return null;
		}
	}
}
