using UnityEngine;

/// <summary>
/// UI widget renderqueue printer.
/// </summary>
[ExecuteInEditMode]
public class UIWidgetRQPrinter : MonoBehaviour
{
	static readonly float TIME_PERIOD = 5.0f;
	
	private float lastTime = 0.0f;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Logs this widget's draw call queue at most once per period; widgets without a draw call
		// are skipped.
		if (Time.time - lastTime > TIME_PERIOD) {
			lastTime = Time.time;
			UIWidget wt = transform.GetComponent<UIWidget>();
			
			if ( wt != null && wt.drawCall != null) {
				Debug.Log (wt.drawCall.renderQueue);
			}
		}
	}
}
