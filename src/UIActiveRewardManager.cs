/*
 * Manages a quest menu panel and its background: open loads both, the instantiate callbacks wire
 * the panel's buttons, pause the main camera and hide the bar, and hide and destory close the two
 * windows, with destory also restoring the camera and bar. As an observer it redraws the current
 * tab when a quest-updated event arrives. The current tab index keeps a click on the tab already
 * shown from redrawing it.
 */
using System;
using UnityEngine;
using ui;
using utils;
using model;

public class UIActiveRewardManager : NUIManager, model.IObserver<GameEvent>
{

    public const int TABLIST_QUEST = 0;
    public const int TABLIST_DAILY = 1;

    private const int RESOURCE_TOTAL = 4;

    protected const string UI_PREFAB = "UIQuestMenu";
    protected const string BG_PREFAB = "UIBG";

    protected GameObject farmMenuControl;
    protected GameObject window;
    protected GameObject windowBG;
    protected UIQuestMenu menu;
    protected CYMEZO.Game.QuestProgress activeQuest;
    /// <summary>
    /// Index of the shown tab; at -1, quest updates trigger no redraw. Awake sets it to the daily
    /// tab.
    /// </summary>
    protected int currentTabIndex = -1;

    public UIActiveRewardManager()
    {

    }

    public void update(model.IObservable<GameEvent> notifier, GameEvent evt)
    {
        // Only the quest-updated event is handled: it clears the waiting indicator and redraws the
        // current tab.
        if (evt.getName().Equals(EventConstants.EVT_QUESTUPDATED))
        {
            WaitingManager.getInstance().StopConnecting();
            if (currentTabIndex > -1)
            {
                updateTablist(currentTabIndex);
            }
        }
    }

    void Awake()
    {
        farmMenuControl = GameObject.Find("villagePanel");
        // Because the daily tab starts as current, showTablist ignores clicks on it until another
        // tab has been chosen.
        currentTabIndex = TABLIST_DAILY;
    }

    public override void open(object arg)
    {
        UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB }, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated), new OnInstantiateOver(onBgInstantiated) }, anchor,true);
    }

    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        if (windowBG != null)
        {
            UIBGMenu tbar = windowBG.GetComponent<UIBGMenu>();
            tbar.close();
        }
        GameManager.getInstance().restoreMainCamera();

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);

        Destroy(gameObject);
    }

    /// <summary>
    /// Unlike destory, this leaves the camera paused and the bar hidden.
    /// </summary>
    public override void hide(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        if (windowBG != null)
        {
            UIBGMenu tbar = windowBG.GetComponent<UIBGMenu>();
            tbar.close();
        }
    }

    public override void reopen(object arg)
    {
        // With a background kept from the earlier open, only the panel prefab is reloaded and the
        // background callback runs again to pause the camera and hide the bar; without one, a full
        // open runs.
        if (windowBG != null)
        {
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIManager.getInstance().openUI(UI_PREFAB, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver(onInstantiated), anchor);
            onBgInstantiated(windowBG);
        }
        else
        {
            open(null);
        }
    }

    void initData()
    {
    }

    void onOpenCompleted(GameObject go)
    {
    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<UIQuestMenu>();
            menu.registTabClick(new OnEvent(onTabClick));
            menu.registRefreshClick(new OnEvent(onRefreshClick));
            menu.registForwardClick(new OnEvent(onForwardClick));
            menu.registFinishClick(new OnEvent(onFinishClick));
            menu.registAcceptClick(new OnEvent(onAcceptClick));
            menu.registQuitClick(new OnEvent(onQuitClick));
            menu.registQuestClick(new OnEvent(onQuestClick));
            initData();
        }
    }

    void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence reff = this.windowBG.GetComponent<UIRefrence>();
            GameManager.getInstance().pauseMainCamera();

            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        }
    }

    void onTabClick(object arg)
    {
        if (arg != null)
        {
            string index = (string)arg;
            // The tab arg is the tab index as a numeric string.
            int tabIndex = int.Parse(index);
            showTablist(tabIndex);
        }
    }



    void onRefreshClick(object arg)
    {
        WaitingManager.getInstance().UIWaiting(true);
    }

    void onForwardClick(object arg)
    {
        // Closes this menu first, then pushes the tarvenMenuControl window.
        close();
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/tarvenMenuControl", null);
    }

    void onFinishClick(object arg)
    {
        if (activeQuest != null)
        {
        }
    }

    void onAcceptClick(object arg)
    {
    }

    void onQuitClick(object arg)
    {
        if (activeQuest != null)
        {
        }
    }
    public void SendQuitQuest(object[] obj)
    {
        WaitingManager.getInstance().UIWaiting(true);
    }

    void onQuestClick(object arg)
    {
        if (menu != null)
        {
        }
    }

    /// <summary>
    /// A click on the tab already shown returns early; otherwise the selected quest is cleared, the
    /// new tab is drawn, and only then is its index recorded.
    /// </summary>
    protected void showTablist(int index)
    {
        if (menu != null)
        {
            if (currentTabIndex == index)
            {
                return;
            }
            activeQuest = null;
            updateTablist(index);
            currentTabIndex = index;
        }
    }

    protected void updateTablist(int index)
    {
        if (menu != null)
        {
        }
    }
}
