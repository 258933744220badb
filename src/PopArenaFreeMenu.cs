/*
 * Drives the free-arena menu popup. It joins UIPopManager's stack on open, leaves it once closing
 * completes, and offers setters through which a controller fills the rank, daily-count and
 * reward-time labels. Every click handler follows one pattern: it returns early unless
 * isOpenedUI() is true, plays the shared click feedback, then calls the OnEvent that the matching
 * regist method stored, if any.
 */
using UnityEngine;
using ui;

public class PopArenaFreeMenu : UIComponent {




    /// <summary>
    /// Each callback stays null until its regist method runs, and registering again replaces it. A
    /// click with no callback still plays feedback and logs.
    /// </summary>
    protected OnEvent buttonStartClick;
    protected OnEvent buttonRecordClick;
    protected OnEvent buttonRankClick;
    protected OnEvent buttonRuleClick;
    protected OnEvent buttonShopClick;
   
    public UIPanel root;
    public Transform[] ImgRewardIcon;
    public Transform[] LabelReward;
    public Transform[] IconPos;
    public Transform[] ImgBG;
    public UILabel labelRank;
    public UILabel labelDailtTimes;
    public UILabel labelDailtTimesMax;
    public UILabel labelRewardTime;

    public override void open()
    {
        // The panel is pushed before base.open runs, so it is on the popup stack for the whole
        // opening; onCloseComplete pops it only after closing has finished.
        UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();

    }


    public void registerStartClick(OnEvent buttonStartClick)
    {
        this.buttonStartClick = buttonStartClick;
    }

    public void registShopClick(OnEvent buttonShopClick)
    {
        this.buttonShopClick = buttonShopClick;
    }

    public void registRankClick(OnEvent buttonRankClick)
    {
        this.buttonRankClick = buttonRankClick;
    }

    public void registRuleClick(OnEvent buttonRuleClick)
    {
        this.buttonRuleClick = buttonRuleClick;
    }

    public void registRecordClick(OnEvent buttonRecordClick)
    {
        this.buttonRecordClick = buttonRecordClick;
    }

    /// <summary>
    /// Unlike the other handlers here, this one passes its argument through to the callback; the
    /// rest always pass null.
    /// </summary>
    protected void onStartClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonStartClick != null) { buttonStartClick((object)arg); }
        Debug.Log("onStartClick");


    }

    private void onShopClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonShopClick != null) { buttonShopClick(null); }
        Debug.Log("onShopClick");


    }

    private void onRankClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonRankClick != null) { buttonRankClick(null); }
        Debug.Log("onRankClick");


    }

    private void onRuleClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonRuleClick != null) { buttonRuleClick(null); }
        Debug.Log("onRuleClick");


    }

    private void onRecordClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonRecordClick != null) { buttonRecordClick(null); }
        Debug.Log("onRecordClick");
    }
    /// <summary>
    /// 设置排名
    /// </summary>


    public void setRank(string rank) {
        labelRank.text = rank;


    }

    /// <summary>
    /// Text and color are both replaced on each call, so a caller must supply the color every time.
    /// </summary>
    public void setDailyTimes(string times,Color color)
    {
        labelDailtTimes.text = times;
        labelDailtTimes.color = color;
    }
    public void setDailyTimesMax(string times) {
        labelDailtTimesMax.text = times;
    }

    public void setRewardTime(string time) {
        labelRewardTime.text = time;
    }

}
