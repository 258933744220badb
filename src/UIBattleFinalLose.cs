/*
 * Final defeat screen: Start plays the lose music once, and a confirm press switches back to
 * looping battle music, plays the click sound and runs the registered callback.
 */
using COTK.Managers;
using model;
using UnityEngine;
using System;

using COTK.Models;

public class UIBattleFinalLose : MonoBehaviour
{
    private Action okCallBack;

    // Use this for initialization
    void Start()
    {
        AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLELOSE, false);
    }

    public void SetOKCallBack(Action okCallBack)
    {
        this.okCallBack = okCallBack;
    }

    public void MakeSure()
    {
        AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLE, true);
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
