/*
 * Points the required UIAnchor on this object at the camera tagged UICAM, on Awake and again on
 * every OnEnable; the camera is looked up once and shared by all instances through a static field.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnchor))]
public class RebindUICamera : MonoBehaviour {

    static Camera uiCam = null;
	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        RebindCamera();
    }
    private void RebindCamera()
    {
        if (uiCam == null)
        {
            uiCam = GameObject.FindWithTag("UICAM").camera;
        }
        if (uiCam != null)
        {
            transform.GetComponent<UIAnchor>().uiCamera = uiCam;
        }
    }
    void Awake()
    {
        RebindCamera();
    }
	// Update is called once per frame
	void Update () {
        
	}
}
