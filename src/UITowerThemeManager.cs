/*
 * Shows a full-screen tower theme picker that rolls a looping list of towers like a slot reel and
 * stops on the gamer's current tower. open reuses a background passed in by the caller or loads
 * one, then opens the panel after a short delay. initData fills the grid with the towers for the
 * current difficulty, sorted by TowerID, and records the target index. Update starts the roll one
 * frame after each initData, scrolls every timeStep seconds and, after totalTime or a Stop click,
 * slows down until the target entry is reached, then centers it and shows the Go button. Go pushes
 * the tower level window, passing the caller's background along when there is one.
 */
using UnityEngine;
using System.Collections.Generic;
using model;
using CYMEZO.Game;
using ui;
using DrasaNia.Framework;
using System.Linq;
using System;
using COTK;
using CYMEZO.UIData;
using utils;

/// <summary>
/// UI爬塔主题
/// </summary>
public class UITowerThemeManager : NUIManager
{
    protected const string PANEL_PREFAB = "UITowerThemeMenu";
    protected const string BG_PREFAB = "UIFullBG";
    protected GameObject windowPanel;
    protected GameObject windowBG;
    protected UITowerThemeMenu panelmenu;
    protected List<GameObject> listBtn = new List<GameObject>();
    private bool BGLoaded;
    private bool MenuLoaded;
    private bool needRefresh;
    private bool isLoaded;
    /// <summary>
    /// Frame on which initData ran, or -1 once Update has started the roll.
    /// </summary>
    int frameCount = -1;
    float lastStartTime;
    float lastTime;
    /// <summary>
    /// Scroll distance per tick; while stopping it drops by moveLoseStep each tick down to
    /// moveMinStep, and initData restores it from initMoveStep.
    /// </summary>
    public float timeStep;
    public float moveStep = 30;
    public float moveMinStep = 1;
    public float moveLoseStep = 0.5f;
    /// <summary>
    /// Distance scrolled since the roll started; divided by cellHeight it gives the reel position
    /// in items.
    /// </summary>
    float totalLength;
    float startTime;
    bool startRoll;
    /// <summary>
    /// Set once the fast phase has passed the target and deceleration has begun.
    /// </summary>
    bool stopRoll;
    /// <summary>
    /// Set by the Stop button to end the fast phase before totalTime has elapsed.
    /// </summary>
    bool forceStop;
    /// <summary>
    /// Grid index of the gamer's current tower, where the roll stops; keeps its previous value if
    /// no tower matches.
    /// </summary>
    int gotoIndex = 1;
    int totalTower;
    /// <summary>
    /// Starting moveStep captured on the first initData, so later rolls begin at full speed after
    /// deceleration has lowered moveStep.
    /// </summary>
    float initMoveStep = -1;
    public int totalTime = 3;//流动3秒
    UIFullBGMenu bgmenu;

    public override void open(object arg)
    {
        if (arg != null)
        {

            // A background passed in is reused; isHasBG then keeps destory from closing it and
            // makes enterNext pass it on.
            windowBG = (GameObject)arg;
        }

        if (windowBG == null)
        {
            string[] toOpen = { BG_PREFAB };
            OnInstantiateOver[] toAction = { onBgInstantiated };
            // Otherwise the full-screen background prefab is loaded first, and its callback opens
            // the panel.
            UIManager.getInstance().openUI(toOpen, null, toAction, anchor, true);
        }
        else
        {
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

    void openPanel()
    {
        ClientNotifier.Instance().Bind<UITowerThemeManager>(this);
        {
            string[] toOpen = { PANEL_PREFAB };
            OnInstantiateOver[] toAction = { onPanelInstantiated };
            UIManager.getInstance().openUI(toOpen, onOpenCompleted,
                 toAction
                , anchor);
        }

    }


    public override void destory(object arg)
    {
        // Clears the loop view's data and disables centering before the panel closes.
        UILoopScrollView loop = panelmenu != null ? panelmenu.gridRoot.GetComponent<UILoopScrollView>() : null;
        if (loop != null)
        {
            loop.clearData();
        }

        if (panelmenu != null)
        {
            panelmenu.centerRoot.enabled = false;
            panelmenu.close();
        }

        if (windowBG != null)
        {

            // A background owned by the caller is left open.
            if (!isHasBG)
            {
                UIFullBGMenu bgmanager = (UIFullBGMenu)windowBG.GetComponent<UIFullBGMenu>();
                bgmanager.close();
            }
        }

        // Restores the main camera and the main menu bars that onBgInstantiated paused and hid.
        GameManager.getInstance().restoreMainCamera();
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Closes the panel but keeps the background, switching its atlas to 0; reopen sets it back to
    /// 4 and loads the panel again, which runs initData and a new roll.
    /// </summary>
    public override void hide(object arg)
    {
        if (bgmenu != null)
        {
            bgmenu.setBGAtlas(0);
        }
        if (panelmenu != null)
        {
            panelmenu.close();
        }
    }

    public override void reopen(object arg)
    {
        if (windowBG != null)
        {
            if (bgmenu != null)
            {
                bgmenu.setBGAtlas(4);
            }
            string[] toOpen = { PANEL_PREFAB };
            OnInstantiateOver[] toAction = { onPanelInstantiated };
            UIManager.getInstance().openUI(toOpen, onOpenCompleted,
                 toAction
                , anchor,true);
        }

        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
    }

    void Update()
    {
        if (MenuLoaded && BGLoaded)
        {
            // Waits at least one frame after initData so the grid can apply repositionNow before
            // the scroll view is reset; isLoaded makes this block run once per initData.
            if (frameCount != -1 && frameCount < Time.frameCount && !isLoaded)
            {
                frameCount = -1;

                UILoopScrollView loop = panelmenu.gridRoot.GetComponent<UILoopScrollView>();
                if (loop != null)
                {
                    loop.initData();
                }

                isLoaded = true;
                panelmenu.scrollView.ResetPosition();
                panelmenu.scrollView.MoveRelative(new Vector3(0, panelmenu.gridRoot.cellHeight, 0));
                // The first MoveRelative shifts the view by one cell, so the distance counter
                // starts at one cellHeight.
                totalLength = panelmenu.gridRoot.cellHeight;
                startTime = Time.time;
                startRoll = true;
                panelmenu.btnStop.SetActive(true);
                panelmenu.btnStop.SpriteChangeToColor(Color.white);
                panelmenu.btnStop.collider.enabled = true;
                panelmenu.efx.SetActive(true);
            }
            // Advances the roll at most once per timeStep seconds.
            if (panelmenu != null && isLoaded && startRoll == true && Time.time - lastTime >= timeStep)
            {
                lastTime = Time.time;
                if (Time.time - startTime > totalTime || forceStop)
                {
                    // Reel position in items, wrapped to the tower count; with cellHeight 100, 5
                    // towers and totalLength 1230, 12.3 % 5 gives 2.3.
                    float current = totalLength / panelmenu.gridRoot.cellHeight % totalTower;
                    if (stopRoll)
                    {
                        if (panelmenu.efx.active)
                        {
                            panelmenu.efx.SetActive(false);
                        }
                        moveStep -= moveLoseStep;
                        moveStep = Mathf.Max(moveStep, moveMinStep);
                        // Stops only when speed has reached its minimum and the position lies in
                        // the target cell, that is gotoIndex <= current < gotoIndex + 1.
                        if (moveStep <= moveMinStep && current - gotoIndex >= 0 && current - gotoIndex < 1 && totalLength > 0)
                        {
                            startRoll = false;
                            moveStep = 0;
                            // Snaps an entry to the center and plays its scale tween to highlight
                            // it.
                            panelmenu.centerRoot.Recenter();
                            GameObject go = panelmenu.centerRoot.centeredObject;
                            if (go != null)
                            {
                                go.GetComponent<TweenScale>().enabled = true;
                                go.GetComponent<TweenScale>().ResetToBeginning();
                                go.GetComponent<TweenScale>().Play();


                            }
                            stopRoll = false;


                            panelmenu.btnStop.SetActive(false);
                            panelmenu.btnGo.SetActive(true);
                        }
                    }
                    else
                    {
                        // The fast phase ends the first time the reel position enters the target
                        // entry.
                        if ((int)(current) == gotoIndex)
                        {
                            // Subtracting totalTower - 1 cells from the counter without moving the
                            // view raises the wrapped position by one item (1230 becomes 830, so
                            // 2.3 becomes 3.3 with 5 towers); the stop test is then met only after
                            // about totalTower - 1 more items of slowing travel.
                            totalLength -= panelmenu.gridRoot.cellHeight * (totalTower - 1);
                            stopRoll = true;
                        }
                    }
                }

                if (panelmenu.scrollView != null)
                {
                    // Each tick moves the view and the counter by the same moveStep.
                    panelmenu.scrollView.MoveRelative(new Vector3(0, moveStep, 0));
                    totalLength += moveStep;
                }

            }
        }

    }



    private void clearData()
    {

    }

    private void onOpenCompleted(GameObject go)
    {

    }


    /// <summary>
    /// Builds the reel for the gamer's current difficulty and resets the roll state; the roll
    /// itself starts in Update a frame later.
    /// </summary>
    private void initData()
    {
        if (panelmenu != null)
        {
            TowerDifficulty difficulty = LocalCache.Gamer.TowerData.Difficulty;


            // Keeps the towers that have a TowerDataList entry for the current difficulty.
            List<TowerSource> listSource = SourceCache<TowerSource>.GetSourceList().ToList().FindAll(t => CollectionHelper.Has(t.TowerDataList, d => d.Difficulty == difficulty));
            listSource.Sort(new COTK.Utils.SortComparator<TowerSource, int>(q => q.TowerID, false));

            int total = listSource.Count;
            int currentChildCount = panelmenu.gridRoot.transform.childCount;


            // initData only adds grid children; those beyond total are deactivated below.
            if (total > currentChildCount)
            {
                for (int i = total - currentChildCount; i > 0; i--)
                {
                    NGUITools.AddChild(panelmenu.gridRoot.gameObject, panelmenu.listItem);
                }
            }

            for (int i = 0; i < panelmenu.gridRoot.transform.childCount; i++)
            {

                Transform child = panelmenu.gridRoot.transform.GetChild(i);
                // Resets any scale tween left on the entry by the previous roll's highlight.
                child.GetComponent<TweenScale>().enabled = false;
                child.GetComponent<TweenScale>().ResetToBeginning();

                UIRefrence refrence = child.GetComponent<UIRefrence>();
                int index = i;
                if (i < total)
                {

                    // Sprite names are "t" followed by the TowerID, so TowerID 3 uses "t3".
                    refrence.objs[0].GetComponent<UISprite>().spriteName = "t" + listSource[index].TowerID;


                    if (LocalCache.Gamer.TowerData.TowerID == listSource[index].TowerID)
                    {
                        gotoIndex = index;

                    }
                    refrence.objs[1].GetComponent<UILabel>().text = listSource[index].Name;
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }

            totalTower = total;
            panelmenu.gridRoot.repositionNow = true;
            // Recording the frame lets Update wait until a later frame before starting the roll.
            frameCount = Time.frameCount;
            lastStartTime = Time.time;
            if (initMoveStep < 0)
            {
                initMoveStep = moveStep;
            }
            moveStep = initMoveStep;
            isLoaded = false;
            forceStop = false;
            stopRoll = false;
            // Automatic centering is off during the roll, and Update calls Recenter itself when
            // the roll stops.
            panelmenu.centerRoot.enabled = false;
            panelmenu.btnGo.SetActive(false);
            panelmenu.btnStop.SetActive(false);
        }

    }

    private void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;
        if (windowPanel != null)
        {

            panelmenu = (UITowerThemeMenu)windowPanel.GetComponent<UITowerThemeMenu>();
            panelmenu.registStopClick(new OnEvent(onStopClick));
            panelmenu.registGoClick(new OnEvent(onGoClick));
            panelmenu.registCloseClick(new OnEvent(close));

            // initData runs before MenuLoaded is set, but the roll still waits in Update for both
            // flags.
            initData();
            MenuLoaded = true;
            needRefresh = true;
        }
    }

    private void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence refrence = this.windowBG.GetComponent<UIRefrence>();

            BGLoaded = true;
            bgmenu = (UIFullBGMenu)this.windowBG.GetComponent<UIFullBGMenu>();
            if (bgmenu != null)
            {
                bgmenu.setBGAtlas(4);
            }
            // The panel opens after a 0.01 second Invoke delay, and the main camera is paused
            // while this view is up.
            Invoke("openPanel", 0.01f);
            GameManager.getInstance().pauseMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        }
    }


    /// <summary>
    /// Ends the fast phase early; the button turns grey and ignores clicks until the next roll
    /// re-enables it.
    /// </summary>
    void onStopClick(object arg)
    {
        forceStop = true;
        panelmenu.btnStop.SpriteChangeToGrey();
        panelmenu.btnStop.collider.enabled = false;
    }

    void onGoClick(object arg)
    {
        // Go works only after the roll has started and come to rest.
        if (isLoaded && !startRoll)
        {
            enterNext();
        }
    }

    void enterNext()
    {
        // Closes this view, then pushes the level window with the caller's background if one was
        // passed in, otherwise with none.
        closeOnly(null);
        if (isHasBG)
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerLevelControl", windowBG);
        }
        else
        {
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerLevelControl", null);
        }
    }
}
