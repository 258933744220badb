/*
 * A win panel without labels: Start plays the win track once, and MakeSure restores the looping
 * battle track, plays the click sound and runs the stored callback if set.
 */
using UnityEngine;
using System;

public class UILegendWin : MonoBehaviour {
	
	private Action okCallBack;

	private void Start()
	{
		AudioManager.getInstance ().Play (model.AudioConstants.MUSIC_BATTLEWIN,false);
	}

	public void SetOKCallBack(Action okCallBack)
	{
		this.okCallBack = okCallBack;
	}
	
	public void MakeSure()
	{

		AudioManager.getInstance ().Play (model.AudioConstants.MUSIC_BATTLE,true);
		UIButtonTools.onButtonClick();
		if(okCallBack != null)
		{
			okCallBack();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
