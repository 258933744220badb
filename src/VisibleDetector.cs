using UnityEngine;

/// <summary>
/// Both trigger callbacks only log.
/// </summary>
public class VisibleDetector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log("collider enter");
	}

	void OnTriggerExit(Collider other)
	{
		Debug.Log("collider enter");
	}
}
