/*
 * Victory screen. After OnOpenComplete the stars pop in one at a time, then the reward list slides
 * in. isPlaying starts true and is cleared only by the reward slide's callback, and MakeSure
 * accepts the confirm press only after that.
 */
using model;
using UnityEngine;
using System;

using System.Collections.Generic;
using model.hero;
using COTK.Models;
using utils;
using CYMEZO.Game;


public class UIBattleWin : MonoBehaviour
{
    public UIRewardsList rewardsList;
    public UILabel exp;
    public UILabel money;

    private Action okCallBack;
    private Action warAgainCallBack;

    private static readonly float IN_DURATION = 0.2f;
    private static readonly float OUT_DURATION = 0.2f;

    public TweenScale[] tweens;
    public GameObject starRoot;

    private int windex;
    private int starNum = 3;

    public bool isPlaying = true;

    // Use this for initialization
    void Start()
    {
        AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLEWIN, false);
    }

    /// <summary>
    /// Restarts the sequence at the first star after a 0.2 s delay.
    /// </summary>
    public void OnOpenComplete()
    {
        this.windex = 0;
        isPlaying = true;
        Invoke("Next", IN_DURATION);
    }

    /// <summary>
    /// Pops star windex from 3.5x to normal size over 0.2 s and schedules the next star 0.4 s
    /// later; after starNum stars it starts the reward slide. With 3 stars they start at 0.2, 0.6
    /// and 1.0 s, and the rewards at 1.4 s. starNum must not exceed tweens.Length.
    /// </summary>
    private void Next()
    {
        if (tweens != null && starNum > windex)
        {
            TweenScale tw = tweens[windex];
            tw.from = UnityEngine.Vector3.one * 3.5f;
            tw.to = UnityEngine.Vector3.one;
            tw.duration = OUT_DURATION;
            tw.method = UITweener.Method.EaseIn;
            tw.ResetToBeginning();
            tw.Play();
            windex++;

            Invoke("Next", OUT_DURATION + IN_DURATION);
        }
        else
        {
            // rewards
            this.rewardsList.SlideShow( delegate() {
                isPlaying = false;
            });
        }
    }

    public void ShowRewards(List<Item> items)
    {
        if (this.rewardsList != null)
        {
            this.rewardsList.ShowRewards(items);
        }
    }

    /// <summary>
    /// Zero stars hides the star row, and Next then goes straight to the rewards.
    /// </summary>
    public void SetStarNum(int num)
    {
        this.starNum = num;
        if (num == 0) {
            starRoot.SetActive(false);
        }
    }

    public void SetExpLabel(int exp)
    {
        this.exp.text = exp.ToString();
    }

    public void SetMoneyLabel(int money)
    {
        this.money.text = money.ToString();
    }

    public void SetOKCallBack(Action okCallBack)
    {
		this.okCallBack = okCallBack;
    }

    public void SetWarAgainCallBack(Action warAgainCallBack)
    {
        this.warAgainCallBack = warAgainCallBack;
    }

    public void WarAgain()
    {
        AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLE, true);
        if (this.warAgainCallBack != null)
        {
            this.warAgainCallBack();
        }
    }

    /// <summary>
    /// Ignored while the star and reward animation is still playing.
    /// </summary>
    public void MakeSure()
    {
        if (!isPlaying)
        {
            AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLE, true);
            UIButtonTools.onButtonClick();
            if (this.okCallBack != null)
            {
                this.okCallBack();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
