using UnityEngine;
using OBRONEX.BundleManager;
using System.Xml.Serialization;
using COTK.Controllers;
using COTK.Helpers;

/// <summary>
/// Holds a scene name; Start and Update do nothing.
/// </summary>
public class ButtonLevelChecker : MonoBehaviour {
    public string sceneName;
    // Use this for initialization
    public void Start() {
	}
	
	// Update is called once per frame
	public void Update () {
	}
}
