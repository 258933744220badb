using UnityEngine;

/// <summary>
/// Holds scaling settings only; Start and Update do nothing.
/// </summary>
public class AutoScale : MonoBehaviour {
	public float maxScale;	
	public float minScale;
	public float speed;
	// Use this for initialization
	void Start () {	
	}
	// Update is called once per frame
	void Update () {	
		
	}
	
}
