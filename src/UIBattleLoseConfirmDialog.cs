/*
 * Defeat confirmation dialog with a tip and a reward list. SetDialogType chooses the button
 * layout, and the confirm and cancel presses go to callbacks set beforehand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using utils;

using COTK.Views.GUI;

public class UIBattleLoseConfirmDialog : MonoBehaviour
{
    public UILabel tips;
    public UIRewardsList rewardsList;

    private Action okCallBack;
    private Action cancelCallBack;

    public Vector3 buttonCenterPos;
    public Vector3 orgConfirmPos;
    public Vector3 orgCanclePos;
    public GameObject confirmBtn;
    public GameObject cancleBtn;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// CONFIRM_CANCEL puts both buttons back at their stored positions, while CONFIRM centers the
    /// confirm button and hides cancel. Positions are in world space, and any other type leaves the
    /// buttons as they are.
    /// </summary>
    public void SetDialogType(LoseDialogType type)
    {
        if (type == LoseDialogType.CONFIRM_CANCEL)
        {
            this.confirmBtn.transform.position = this.orgConfirmPos;
            this.cancleBtn.transform.position = this.orgCanclePos;
            this.confirmBtn.SetActive(true);
            this.cancleBtn.SetActive(true);
        }
        else if (type == LoseDialogType.CONFIRM)
        {
            this.confirmBtn.transform.position = this.buttonCenterPos;
            this.confirmBtn.SetActive(true);
            this.cancleBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Skipped without error when no reward list is assigned.
    /// </summary>
    public void ShowRewards(List<Item> items)
    {
        if (this.rewardsList != null)
        {
            this.rewardsList.ShowRewards(items);
        }
    }

    public void SetTips(string tips)
    {
        this.tips.text = tips;
    }

    public void SetOKCallBack(Action okCallBack)
    {
        this.okCallBack = okCallBack;
    }

    public void SetCancelCallBack(Action cancelCallBack)
    {
        this.cancelCallBack = cancelCallBack;
    }

    public void MakeSure()
    {
        UIButtonTools.onButtonClick();
        if (this.okCallBack != null)
        {
            this.okCallBack();
        }
    }

    /// <summary>
    /// Plays the cancel sound instead of the click sound before running the callback.
    /// </summary>
    public void Cancel()
    {
        UIButtonTools.onButtonCancel();
        if (this.cancelCallBack != null)
        {
            this.cancelCallBack();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
