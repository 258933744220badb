using UnityEngine;
using model;
using utils;

public class CreateListener : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Both branches of the hit test are empty, so this only casts the ray.
	/// </summary>
	void LateUpdate ()
	{
		IDevice device = GameManager.getInstance ().getDevice ();
		
		if (device.isDown ()) {
			Vector2 p = device.getTouchPosition ();
			Ray r = Camera.mainCamera.ScreenPointToRay (new Vector3 (p.x, p.y, 0));
			if (ClickChecker.isIn (r, this.transform)) {
			} else {
			}
		}
	}
	
}
