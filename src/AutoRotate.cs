using UnityEngine;

public class AutoRotate : MonoBehaviour {

	public float xspeed = 0f;
	public float yspeed = 0f;
	public float zspeed = 0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are degrees per frame, so the turn rate follows the frame rate.
		transform.Rotate(new Vector3(xspeed, yspeed, zspeed));
	}
}
