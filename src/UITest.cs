using UnityEngine;

public class UITest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only writes a fixed line to the Unity console.
	/// </summary>
	void MClick(){
		Debug.Log("aaaaaaaa");
	}
	
}
