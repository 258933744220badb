/*
 * Shows the arena win result. Start plays the win track once. The setters fill the point and rank
 * labels and pick either the rank-rise badge or the constant rank label. MakeSure switches back to
 * the looping battle track, plays the button sound and runs the stored callback if one was set.
 */
using UnityEngine;
using System;
using model;

/// <summary>
/// 竞技场胜利
/// </summary>
public class UIJJCWin : MonoBehaviour {
	
	public UILabel jjcPoint;
	public UILabel rank;
	public UILabel upLabel;
	public UISprite upRoot;
	public UILabel rankConst;
	public Transform jjcPointRoot;
	
	private Action okCallBack;

	private void Start()
	{
		AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLEWIN,false);
	}
	
	public void SetJJCPointLabel(int JJCPoint)
	{
		this.jjcPoint.text = JJCPoint.ToString();
	}

	public void SetUpRank(int up)
	{
		// Only a positive rise shows the badge with its number; zero or a drop shows rankConst
		// instead, so the two are never visible together.
		if(up>0){
			this.upRoot.gameObject.SetActive(true);
			upLabel.text = up.ToString();
			rankConst.gameObject.SetActive(false);
		}else{
			this.upRoot.gameObject.SetActive(false);
			rankConst.gameObject.SetActive(true);
		}
	}
	
	public void SetRankLabel(int rank)
	{
		this.rank.text = rank.ToString();
	}
	
	public void SetOKCallBack(Action okCallBack)
	{
		this.okCallBack = okCallBack;
	}
	
	public void MakeSure()
	{
		AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLE,true);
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
