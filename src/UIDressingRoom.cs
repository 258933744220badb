using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this component has no behaviour.
/// </summary>
public class UIDressingRoom : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
