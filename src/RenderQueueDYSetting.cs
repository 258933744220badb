using UnityEngine;

/// <summary>
/// Sets RenderQueue for moster, hero etc, which are not based on UIDrawCall
/// all above are created in run-time, so we can not specify there asset's renderqueue.
/// </summary>
public class RenderQueueDYSetting : MonoBehaviour
{
	//set it to change parent's renderqueue automatically while parent's changed. otherwise use the fixed rq value
	public int RenderQueueValue;
	//The offset of RQ, apply on both style.
	public int RenderQueueOffset;
	//avoid run when not init
	bool isSet = false;
	
	float lastTime;
	
	/// <summary>
	/// Last parent render queue seen; -1 means no widget was found yet, so the first real value
	/// always counts as a change.
	/// </summary>
	int trq = -1;
	
	// Update is called once per frame
	void Update ()
	{
		// Checks only every half second, since walking the parent chain each frame is wasted work.
		if (Time.time - lastTime > 0.5f) {
			lastTime = Time.time;
			//if is set by custom
			if (RenderQueueValue > 0) {
				//ok, we have a set value
			} else {
				int t1 = getParentRenderQueue ();
				if (trq != t1) {
					trq = t1;
					// A new parent queue forces the material to be set again.
					isSet = false;
				}
			}
			if (isSet)
				return;
			
			Material mat = null;
			if (transform.particleSystem != null) {
				mat = transform.particleSystem.renderer.material;
			} else {
				mat = transform.renderer.material;
			}
			
			if (mat != null) {
				
				// A fixed value wins over the parent; e.g. 3000 with offset 2 gives 3002.
				if (RenderQueueValue > 0) {
					mat.renderQueue = RenderQueueValue + RenderQueueOffset;
					isSet = true;
				} else if (trq > 0) {
					isSet = true;
					// One above the parent widget's queue so this object draws over it; parent
					// 3000, offset 0 gives 3001.
					mat.renderQueue = trq + 1 + RenderQueueOffset;
				} else if (trq < 0) {
					// No widget anywhere above: nothing to follow, so stop retrying. A queue of 0
					// leaves isSet false and retries.
					isSet = true;
				}
			}
		}
		
	}
	
	//recursively retrieves parent's renderqueue
	int getParentRenderQueue ()
	{
		// The nearest UIWidget decides: its queue, or 0 if it has no draw call yet; -1 if none
		// exists up to the root.
		Transform t1 = transform;
		while (t1 != null) {
			UIWidget panel = t1.GetComponent<UIWidget> ();
			if (panel != null && panel.drawCall != null) {
				return panel.drawCall.renderQueue;
			} else if (panel != null && panel.drawCall == null)
				return 0;
			t1 = t1.parent;
		}
		
		return -1;
	}
}
