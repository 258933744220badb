using UnityEngine;



[ExecuteInEditMode]
public class UIRenderQueueController : MonoBehaviour
{
	
	//place this script over any gameobject with a renderer, and you can arrange what render queue it uses

	public bool runOnlyOnce; //if the object does not change layer at all, then set this to true. this improves performance.
	
	public int renderQueue = 3000;
	
	void Start ()
	{
		// Runs once in Start too, so the queue applies even when the component is disabled after
		// the first frame.
		Update();
	}
	
	void Update ()
	{
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
		{
			
			// .material gives this renderer its own material copy, so the queue change does not
			// spread to other users of the shared material.
			GetComponent<Renderer>().material.renderQueue = renderQueue;
			
			
		}
		
		//if this only needs to run once, then turn this script off after executing once running
		if (runOnlyOnce && Application.isPlaying)
		{
			// Only turned off in play mode, so it keeps updating in the editor.
			enabled = false;
			
		}
	}

}
