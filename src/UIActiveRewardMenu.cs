/*
 * A reward and quest menu panel that is registered with UIPopManager while open and shows one tab
 * at a time by sliding the others aside. It fills a quest detail area and its reward slots and
 * forwards button clicks to callbacks. onOpenComplete pushes the root panel and lifts every list
 * panel one depth above it; onCloseComplete pops it again. Each regist method stores one callback.
 * Each private click handler calls UIButtonTools.onButtonClick, invokes its callback when one is
 * set, then logs.
 */
using ui;
using System;
using System.Collections.Generic;
using UnityEngine;
using OBRONEX.IntroSystem;
using CYMEZO.Game;
using utils;

public class UIActiveRewardMenu : UIComponent
{
    private int index;

    protected OnEvent buttonCloseClick;

    protected OnEvent buttonFinishClick;

    protected OnEvent buttonForwardClick;

    protected OnEvent buttonRefreshClick;

    protected OnEvent buttonAcceptClick;

    protected OnEvent buttonQuitClick;

    protected OnEvent buttonTabClick;

    protected OnEvent buttonAchiveRewardClick;

    protected OnEvent buttonQuestClick;

    public GameObject btn_finish;

    public GameObject btn_refresh;

    public GameObject btn_accept;

    public GameObject btn_quit;

    public UILabel labelRefresh;

    public UILabel labelFinish;

    public UILabel labelQuestTitle;

    public UILabel labelQuestDesc;

    public UILabel labelQuestProgress;

    public GameObject rootReward;

    public UISlider questProgress;

    public UISprite[] imgQuestReward;

    public UILabel[] labelQuestReward;

    public GameObject[] rootTab;

    public GameObject[] listRoot;

    public GameObject[] listItem;

    public UIGrid[] gridRoot;

    public UIPanel root;

    /// <summary>
    /// LISTQUEST_BTNREWARD and LISTQUEST_LABEL have no initializer and so are both 0;
    /// LISTQUEST_SLIDER and LISTQUEST_DATA both hold 1.
    /// </summary>
    protected static int LISTQUEST_BTNREWARD;

    protected static int LISTQUEST_LABEL;

    protected static int LISTQUEST_SLIDER = 1;

    protected static int LISTQUEST_STAR1 = 2;

    protected static int LISTQUEST_STAR2 = 3;

    protected static int LISTQUEST_STAR3 = 4;

    protected static int LISTQUEST_LABELDESC = 5;

    protected static int LISTQUEST_LABELNAME = 6;

    protected static int LISTQUEST_IMGREWARD1 = 7;

    protected static int LISTQUEST_IMGREWARD2 = 8;

    protected static int LISTQUEST_LABELREWARD1 = 9;

    protected static int LISTQUEST_LABELREWARD2 = 10;

    protected static int LISTQUEST_DATA = 1;

    protected static string MAIN_PREFIX = "renwuming1";

    protected static string SUB_PREFIX = "renwu1";

    public GameObject[] tabBtn;

    /// <summary>
    /// Sprite names indexed by reward type in setReward; the seven entries cover types 0 to 6, and
    /// any other type throws IndexOutOfRangeException.
    /// </summary>
    protected string[] rewardName = new string[]
    {
        "gold-A",
        "wine-A",
        "gold-A",
        "wine-A",
        "gold-A",
        "wine-A",
        "Sketch-1"
    };

    public override void onOpenComplete()
    {
        // Each listRoot entry must carry a UIPanel, which is placed one depth above the root; root
        // depth 10 gives list depth 11, so NGUI draws the lists over the root.
        UIPopManager.getInstence().pushWindows(this.root);
        for (int i = 0; i < this.listRoot.Length; i++) {
			UIPanel component = this.listRoot [i].GetComponent<UIPanel> ();
            component.depth = this.root.depth + 1;
        }
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        // Pops the same root panel that onOpenComplete pushed, so each push is matched by a pop.
        UIPopManager.getInstence().popWindows(this.root);
        base.onCloseComplete();
    }

    /// <summary>
    /// Each regist method overwrites the previous callback, so only the one registered last is
    /// called.
    /// </summary>
    public void registAchiveRewardClick(OnEvent buttonAchiveRewardClick)
    {
        this.buttonAchiveRewardClick = buttonAchiveRewardClick;
    }

    public void registQuestClick(OnEvent buttonQuestClick)
    {
        this.buttonQuestClick = buttonQuestClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registFinishClick(OnEvent buttonFinishClick)
    {
        this.buttonFinishClick = buttonFinishClick;
    }

    public void registAcceptClick(OnEvent buttonAcceptClick)
    {
        this.buttonAcceptClick = buttonAcceptClick;
    }

    public void registQuitClick(OnEvent buttonQuitClick)
    {
        this.buttonQuitClick = buttonQuitClick;
    }

    public void registForwardClick(OnEvent buttonForwardClick)
    {
        this.buttonForwardClick = buttonForwardClick;
    }

    public void registRefreshClick(OnEvent buttonRefreshClick)
    {
        this.buttonRefreshClick = buttonRefreshClick;
    }

    public void registTabClick(OnEvent buttonTabClick)
    {
        this.buttonTabClick = buttonTabClick;
    }

    private void onGetAchiveRewardClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (this.buttonAchiveRewardClick != null)
        {
            this.buttonAchiveRewardClick(arg);
        }
        UnityEngine.Debug.Log("onGetAchiveRewardClick");
    }

    /// <summary>
    /// Accept, quit and finish take no argument and pass null; the other handlers pass their click
    /// argument through.
    /// </summary>
    private void onAcceptClick()
    {
        UIButtonTools.onButtonClick();
        if (this.buttonAcceptClick != null)
        {
            this.buttonAcceptClick(null);
        }
        UnityEngine.Debug.Log("onAcceptClick");
    }

    private void onQuitClick()
    {
        UIButtonTools.onButtonClick();
        if (this.buttonQuitClick != null)
        {
            this.buttonQuitClick(null);
        }
        UnityEngine.Debug.Log("onQuitClick");
    }

    private void onFinishClick()
    {
        UIButtonTools.onButtonClick();
        if (this.buttonFinishClick != null)
        {
            this.buttonFinishClick(null);
        }
        UnityEngine.Debug.Log("onFinishClick");
    }

    private void onForwardClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (this.buttonForwardClick != null)
        {
            this.buttonForwardClick(arg);
        }
        UnityEngine.Debug.Log("onForwardClick:");
    }

    private void onRefreshClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (this.buttonRefreshClick != null)
        {
            this.buttonRefreshClick(arg);
        }
        UnityEngine.Debug.Log("onRefreshClick:");
    }

    private void onTabClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (this.buttonTabClick != null)
        {
            this.buttonTabClick(arg);
        }
        UnityEngine.Debug.Log("onTabClick:");
    }

    private void onQuestClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (this.buttonQuestClick != null)
        {
            this.buttonQuestClick(arg);
        }
        UnityEngine.Debug.Log("onQuestClick:");
    }

    /// <summary>
    /// Tabs are moved, not deactivated: the chosen one goes to x 0 and the rest to x 3000. Each
    /// keeps its y and takes z from this menu's own local z. An index outside the array moves every
    /// tab to 3000.
    /// </summary>
    public void showTabList(int index)
    {
        for (int i = 0; i < this.rootTab.Length; i++)
        {
            if (i == index)
            {
                this.rootTab[i].transform.localPosition = new Vector3(0f,
                    this.rootTab[i].transform.localPosition.y,
                    base.transform.localPosition.z);
            }
            else
            {
                this.rootTab[i].transform.localPosition = new Vector3(
                    3000f,
                    this.rootTab[i].transform.localPosition.y,
                    base.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// A null quest clears the title and description and hides the three buttons and the reward
    /// root. Any other quest shows all three buttons whatever its state.
    /// </summary>
    public void showQuestDetail(QuestProgress quest)
    {
        if (quest == null)
        {
            this.labelQuestTitle.text = string.Empty;
            this.labelQuestDesc.text = string.Empty;
            this.btn_finish.SetActive(false);
            this.btn_accept.SetActive(false);
            this.btn_quit.SetActive(false);
            this.rootReward.SetActive(false);
            return;
        }
        this.labelQuestTitle.text = quest.Data.Name;
        this.labelQuestDesc.text = quest.Data.Brief;
        this.btn_finish.SetActive(true);
        this.btn_accept.SetActive(true);
        this.btn_quit.SetActive(true);
        // Only daily quests hide the reward area.
        if (quest.Data.Type != QuestType.Daily)
        {
            this.rootReward.SetActive(true);
        }
        else
        {
            this.rootReward.SetActive(false);
        }
    }

    protected void showQuestReward(QuestSource questSource)
    {
    }

    /// <summary>
    /// Indexes past imgQuestReward are ignored; labelQuestReward must be at least as long, since it
    /// is indexed with the same value.
    /// </summary>
    public void setReward(int index, int type, string val)
    {
        if (index >= this.imgQuestReward.Length)
        {
            return;
        }
        this.imgQuestReward[index].spriteName = this.rewardName[type];
        this.labelQuestReward[index].text = val;
    }

    public void updateMenu(List<QuestProgress> questList, int index)
    {
    }
}
