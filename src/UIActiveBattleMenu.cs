/*
 * A battle menu panel whose setters write text straight into its labels. Its reward list gets
 * ClearRewards before each ShowRewards. Callers register close, back and battle callbacks. Each
 * private click handler calls UIButtonTools.onButtonCancel, invokes its callback when one is set,
 * then logs the click.
 */
using ui;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;

public class UIActiveBattleMenu : UIComponent
{
    protected OnEvent buttonCloseClick;

    protected OnEvent buttonBackClick;

    protected OnEvent buttonBattleClick;

    public GameObject listItem;

    public UIGrid listGrid;

    public UIRewardsList rewardList;

    public GameObject ImgTime;

    public GameObject[] btnCampaign;

    public UILabel labelActive;

    public UILabel labelName;

    public UILabel labelDesc;

    public UILabel labelTime;

    public UILabel labelRemainTimes;

    public UILabel labelCost;

    public UITable heroTable;

    public UILabel labelCondition;

    public UILabel labelRequireLevel;

    public GameObject rootTime;

    public GameObject rootLevel;

    public void setCondition(string txt)
    {
        this.labelCondition.text = txt;
    }

    public void setRequireLevel(string txt)
    {
        this.labelRequireLevel.text = txt;
    }

    public void setActiveTxt(string txt)
    {
        this.labelActive.text = txt;
    }

    /// <summary>
    /// Nothing happens when rewardList is unassigned; otherwise ClearRewards always runs before
    /// ShowRewards.
    /// </summary>
    public void ShowRewards(List<Item> items)
    {
        if (this.rewardList != null)
        {
            this.rewardList.ClearRewards();
            this.rewardList.ShowRewards(items);
        }
    }

    public void setName(string txt)
    {
        this.labelName.text = txt;
    }

    public void setDesc(string txt)
    {
        this.labelDesc.text = txt;
    }

    public void setTime(string txt)
    {
        this.labelTime.text = txt;
    }

    public void setRemainTimes(string txt)
    {
        this.labelRemainTimes.text = txt;
    }

    public void setCost(string txt)
    {
        this.labelCost.text = txt;
    }

    /// <summary>
    /// Each regist method replaces the previous callback; a null callback leaves only the
    /// onButtonCancel call and the log on click.
    /// </summary>
    public void registBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }

    public void registBattleClick(OnEvent buttonBattleClick)
    {
        this.buttonBattleClick = buttonBattleClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    /// <summary>
    /// Close clears the reward list before notifying its callback and passes null instead of the
    /// click argument.
    /// </summary>
    private void onCloseClick(object arg)
    {
        UIButtonTools.onButtonCancel();
        if (this.rewardList != null)
        {
            this.rewardList.ClearRewards();
        }
        if (this.buttonCloseClick != null)
        {
            this.buttonCloseClick(null);
        }
        UnityEngine.Debug.Log("onCloseClick");
    }

    /// <summary>
    /// Unlike close and back, this passes the click argument through to the callback unchanged.
    /// </summary>
    private void onBattleClick(object arg)
    {
        UIButtonTools.onButtonCancel();
        if (this.buttonBattleClick != null)
        {
            this.buttonBattleClick(arg);
        }
        UnityEngine.Debug.Log("onBattleClick");
    }

    /// <summary>
    /// Takes no argument and passes null to the callback.
    /// </summary>
    private void onBackClick()
    {
        UIButtonTools.onButtonCancel();
        if (this.buttonBackClick != null)
        {
            this.buttonBackClick(null);
        }
        UnityEngine.Debug.Log("onBackClick");
    }
}
