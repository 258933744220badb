using UnityEngine;

/// <summary>
/// Render queue printer.
/// </summary>
[ExecuteInEditMode]
public class RenderQueuePrinter : MonoBehaviour
{
	
	
	float lastTime = 0.0f;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unlike the other printers, the particle queue below is logged every frame without a time
		// gate.
		if (transform != null && transform.renderer != null) {
			if (Time.time > lastTime + 2.0f) {
				lastTime = Time.time;
				Debug.Log (transform.renderer.material.renderQueue);
			}
		}
		if (particleSystem != null && particleSystem.renderer != null) {
			Debug.Log (particleSystem.renderer.material.renderQueue);
		}
		
	}
}
