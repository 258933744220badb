/*
 * Shows a highlight by swapping the sprite between the up and down names, starting dimmed, and
 * passes each click to one registered callback.
 */
using UnityEngine;
using System;

public class UIDButton : MonoBehaviour {

	public UILabel buttonName;
	private Action callBack;
	public UISprite buttonSprite;

	// Use this for initialization
	void Start () {
		if(buttonSprite!=null){
			buttonSprite.spriteName="button_01down";
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BrightButton(bool isBright){
		if(isBright){
			buttonSprite.spriteName="button_01up";
		}else{
			buttonSprite.spriteName="button_01down";
		}
	}

	public void RegisterClick(Action callBack){
		// Replaces any earlier callback rather than adding another.
		this.callBack=callBack;
	}
	
	 public void OnClick(){
		Debug.Log("clik :"+buttonName.text);
		if(callBack!=null){
			callBack();
		}
	}
}
