/*
 * Toggles a panel with two position tweens, using the sprite name as its open or closed state.
 */
using UnityEngine;

public class UIPullPushControl : MonoBehaviour {

	public string SpritePull;
	public string SpritePush;
	public TweenPosition TweenPull;
	public TweenPosition TweenPush;
	private bool isMoving;
	
	public void onPullPushClick()
	{
		// Clicks are ignored while either tween runs. PullDone and PushDone swap the sprite, so
		// the next click plays the other tween.
		if(TweenPull.enabled || TweenPush.enabled)
			return;

		string spriteName = GetComponent<UISprite>().spriteName;

		if(spriteName.Equals(SpritePull))
		{
			TweenPull.ResetToBeginning();
			TweenPull.Play();
		}
		else
		{
			TweenPush.ResetToBeginning();
			TweenPush.Play();
		}
		isMoving = true;
			}
	
	public bool isOpened()
	{
		string spriteName = GetComponent<UISprite>().spriteName;
		
		if(spriteName.Equals(SpritePull))
		{
			return false;
		}
		return true;
	}
	
public void PullDone()
{
	GetComponent<UISprite>().spriteName = SpritePush;
	isMoving = false;
}
	
	public void PushDone()
	{
		GetComponent<UISprite>().spriteName = SpritePull;
		isMoving = false;
	}
}
