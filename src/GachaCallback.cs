/*
 * Unity component whose OnEvent handler just writes one fixed debug log message.
 */
using UnityEngine;


public class GachaCallback : MonoBehaviour {

	public GachaCallback() {
	}

	public void OnEvent() {
		Debug.Log ("gacha call back");
	}

}
