/*
 * Declares a MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class UIBattle : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
