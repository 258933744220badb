using UnityEngine;

/// <summary>
/// Particle renderqueue printer.
/// </summary>
[ExecuteInEditMode]
public class ParticleRQPrinter : MonoBehaviour
{
	/// <summary>
	/// Logs at most once per this many seconds to keep the console readable.
	/// </summary>
	static readonly float TIME_PERIOD = 5.0f;

	private float lastUpdateTime = 0.0f;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time - lastUpdateTime > TIME_PERIOD) {
			lastUpdateTime = Time.time;
			// Objects without a particle system or renderer are skipped, so the printer can sit on
			// any object.
			if (transform.particleSystem != null && transform.particleSystem.renderer != null) {
				Debug.Log ("particle rq:" + transform.particleSystem.renderer.sharedMaterial.renderQueue);
			}
		}
	}
}
