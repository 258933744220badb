using UnityEngine;

/// <summary>
/// Holds a list of texture paths set in the inspector.
/// </summary>
public class TexturePathRecorder : MonoBehaviour {

	public string[] path;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
