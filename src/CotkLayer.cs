/*
 * Groups scene transforms under one container GameObject per integer tag. LayerManager creates
 * these layers and places each container with setLayerPostion. It then calls resetTransform, which
 * reparents every tracked transform under the container, so moving the container moves the whole
 * group.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;
using model;

public class CotkLayer
{
	public int tag = -1;
	private List<Transform> trans;
	private Vector3 postion;
	private GameObject layerTrans;
	
	public CotkLayer (int zTag)
	{
		this.tag = zTag;
		trans = new List<Transform> ();
		postion = new Vector3 (0, 0, 0);
		// The container is created in the active scene when the layer is constructed and is named
		// from the tag, for example tag 2 gives "Layer2".
		layerTrans = new GameObject ("Layer" + zTag);
	}
	
	public void setLayerPostion (float x, float y, float z)
	{
		postion.x = x;
		postion.y = y;
		postion.z = z;
		Transform ret = layerTrans.GetComponent<Transform> ();
		ret.position = postion;
	
	}
	
	public void clear ()
	{
		// Only forgets the tracked transforms; any that resetTransform already reparented stay
		// children of the container.
		trans.Clear ();
	}
	
	public Transform getTransform ()
	{
		return layerTrans.transform;
	}
	
	public void addTransform (Transform t)
	{
	    // The linear scan keeps each transform at most once, so adding the same transform twice
	    // does nothing.
	    foreach (Transform e in this.trans)
        {
            if (e == t)
                return;
        }
		trans.Add (t);
	}
	
	public void removeTransform (Transform t)
	{
		trans.Remove (t);
	}
	
	public void resetTransform (Vector3 baseOffset, int index, int depth)
	{
		// Only transforms not already under the container change. One with no parent is attached
		// directly, which keeps its world position. One under another parent keeps its local
		// position, so it has the same offset from the layer that it had from its old parent.
		foreach (Transform t in trans) {
			Transform parent = this.layerTrans.GetComponent<Transform> ();
			if (t.parent != parent) {
				if (t.parent == null) {
					t.parent = parent;
				} else {
					Vector3 localPos = t.localPosition;
					t.parent = parent;
					t.localPosition = localPos;
					
				}
			}
		}
	}
}
