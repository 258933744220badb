using UnityEngine;

public class CameraEffectText : MonoBehaviour 
{
	public GameObject TextEffect;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			// Each press creates an unparented copy. Nothing in this script destroys the copies.
			Instantiate (TextEffect);		
		}
	}
}
