/*
 * Arena defeat screen showing points and rank: Start plays the lose music once, and a confirm
 * press restores looping battle music and runs the registered callback.
 */
using UnityEngine;
using System;

using COTK.Models;

public class UIJJCLose : MonoBehaviour 
{
    public UILabel jjcPoint;
    public UILabel rank;

    public Transform jjcPointRoot;

    private Action okCallBack;

    // Use this for initialization
    void Start()
    {
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLELOSE, false);
    }

    public void SetJJCPointLabel(int JJCPoint)
    {
        this.jjcPoint.text = JJCPoint.ToString();
    }

    /// <summary>
    /// A rank of zero or below shows the unranked text instead of a number.
    /// </summary>
    public void SetRankLabel(int rank)
    {
        if (rank <= 0)
        {
            this.rank.text = model.TxtConstants.TXT_RANK_NOTINCLUDE;
        }
        else
        {
            this.rank.text = rank.ToString();
        }
    }

    public void SetOKCallBack(Action okCallBack)
    {
        this.okCallBack = okCallBack;
    }

    public void MakeSure()
    {
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLE, true);
        UIButtonTools.onButtonClick();
        if (this.okCallBack != null)
        {
            this.okCallBack();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
