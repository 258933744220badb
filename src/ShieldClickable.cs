/*
 * Holds one callback each for click, press, release and cancel; each On method calls its callback
 * if one is set. Each setter replaces the callback set before.
 */
using UnityEngine;
using System;

public class ShieldClickable : MonoBehaviour
{
	public GameObject clickable;
	
	private Action clicked;
	private Action onPressed;
	private Action onReleased;
	private Action onCanceled;

	public UISprite[] sprites;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetMaskEnable(bool enable)
	{
		if(sprites != null)
		{
			foreach(var sprite in sprites)
			{
				// Blanks the sprite name of every non-null entry in sprites.
				if(sprite != null)sprite.spriteName = string.Empty;
			}
		}
	}
	
	public void SetOnPressed(Action onPressed)
	{
		this.onPressed = onPressed;
	}
	
	public void SetOnReleased(Action onReleased)
	{
		this.onReleased = onReleased;
	}
	
	public void SetOnClick(Action onClick)
	{
		this.clicked = onClick;
	}
	
	public void SetOnShieldCanceled(Action onCanceled)
	{
		this.onCanceled = onCanceled;
	}
	
	/// <summary>
	/// Does nothing when no click callback has been set.
	/// </summary>
	public void OnClick()
	{
		if(clicked != null)
		{
			clicked();
		}
	}

	public void OnPressed()
	{
		if(onPressed != null)
		{
			onPressed();
		}
	}

	public void OnShieldCanceled()
	{
		if(onCanceled != null)
		{
			onCanceled();
		}
	}

	public void OnReleased()
	{
		if(onReleased != null)
		{
			onReleased();
		}
	}
}
