using UnityEngine;
using System;

/// <summary>
/// Full-screen mask whose click is forwarded to one handler; a new handler replaces the old one.
/// </summary>
public class UIBlackMask : MonoBehaviour
{
	public GameObject 	maskRoot;
	public GameObject 	maskRect;
	public GameObject 	maskCircle;
	
	private Action onClick;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void SetOnClick(Action onClick)
	{
		this.onClick = onClick;
	}
	
	/// <summary>
	/// Ons the button click.
	/// </summary>
	public void OnButtonClick()
	{
		if(onClick != null)
		{
			onClick();
		}
	}
}
