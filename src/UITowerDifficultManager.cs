/*
 * Runs the tower difficulty selection screen. It opens or reuses a full-screen background, then
 * opens the difficulty panel after a short delay. It fills the panel's grid with one item per
 * difficulty, highlights whichever item the center control selects, and sends an enter-tower
 * request for it. The sequence is open, then onBgInstantiated, then openPanel, then
 * onPanelInstantiated, then initData and refreshData, with Update doing a deferred first
 * centering. The TowerEnter notification closes the screen and pushes the theme window, and
 * destory undoes the camera pause and the main-menu bar hiding.
 */
using model;
using UnityEngine;

using System;
using System.Collections.Generic;


using COTK;
using utils;
using CYMEZO.Game;

public class UITowerDifficultManager : NUIManager
{
    /// <summary>
    /// 难度面板预制路径
    /// </summary>
    protected const string PANEL_PREFAB = "UITowerDifficultMenu";
    /// <summary>
    /// Prefab opened by open when no existing background is passed in.
    /// </summary>
    protected const string BG_PREFAB = "UIFullBG";

    protected GameObject windowPanel;
    /// <summary>
    /// Either supplied by the caller, which sets isHasBG so destory leaves it open, or instantiated
    /// here from BG_PREFAB.
    /// </summary>
    protected GameObject windowBG;

    protected UITowerDifficultMenu panelmenu;
    protected List<GameObject> listBtn = new List<GameObject>();

    /// <summary>
    /// BGLoaded and MenuLoaded together gate the one-time centering in Update.
    /// </summary>
    bool BGLoaded;
    bool MenuLoaded;
    bool needRefresh;
    bool isLoaded;
    /// <summary>
    /// Frame on which initData last ran, or -1 once Update has centered the grid.
    /// </summary>
    int frameCount;
    /// <summary>
    /// Index that was last highlighted. It starts at 0, so the first refresh with index 0 does not
    /// replay the scale tween.
    /// </summary>
    int currentIndex;

    /// <summary>
    /// Shining effect, created once in initData and re-parented onto the centered item by
    /// refreshData.
    /// </summary>
    GameObject efx;
    UIFullBGMenu bgmenu;

    public UITowerDifficultManager()
    {
    }

    /// <summary>
    /// arg is an optional background GameObject. With none, onBgInstantiated runs as the openUI
    /// callback; otherwise it is called directly with the given object.
    /// </summary>
    public override void open(object arg)
    {
        if (arg != null)
            windowBG = (GameObject)arg;

        if (windowBG == null)
            ui.UIManager.getInstance().openUI(new string[] { BG_PREFAB }, null, new ui.OnInstantiateOver[]{
                new ui.OnInstantiateOver(onBgInstantiated),
            }, anchor, true);
        else
        {
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

    /// <summary>
    /// Called by name through Invoke from onBgInstantiated. It binds this instance to
    /// ClientNotifier, which destory undoes; the Observer-tagged methods below handle those
    /// notifications.
    /// </summary>
    void openPanel()
    {
        COTK.ClientNotifier.Instance().Bind<UITowerDifficultManager>(this);

        ui.UIManager.getInstance().openUI(new string[] { PANEL_PREFAB },
            new ui.OnOpenComplete(onOpenCompleted), new ui.OnInstantiateOver[]{
                new ui.OnInstantiateOver(onPanelInstantiated)
            }, anchor, true);
    }
    /// <summary>
    /// Teardown reverses the opening steps. The background is closed only if this manager created
    /// it, the main camera paused in onBgInstantiated is restored, and the main-menu bars are shown
    /// again.
    /// </summary>
    public override void destory(object arg)
    {
        if (bgmenu != null)
        {
            bgmenu.setBGAtlas(0);
        }
        if (efx != null)
        {
            GameObject.Destroy(efx);
        }
        COTK.ClientNotifier.Instance().Unbind<UITowerDifficultManager>(this);
        if (panelmenu != null)
            panelmenu.close();
        if (windowBG != null && !isHasBG)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.close();
        }
        model.GameManager.getInstance().restoreMainCamera();

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Closes only the panel; the background and effect stay so that reopen can open the panel
    /// again.
    /// </summary>
    public override void hide(object arg)
    {
        if (bgmenu != null)
            bgmenu.setBGAtlas(0);
        if (panelmenu != null)
            panelmenu.close();
    }

    /// <summary>
    /// The panel is reopened only while a background exists, but the bars are hidden in either
    /// case.
    /// </summary>
    public override void reopen(object arg)
    {
        if (windowBG != null)
        {
            if (bgmenu != null)
            {
                bgmenu.setBGAtlas(4);
            }
            ui.UIManager.getInstance().openUI(new string[] { PANEL_PREFAB },
                new ui.OnOpenComplete(onOpenCompleted), new ui.OnInstantiateOver[]{
                    new ui.OnInstantiateOver(onPanelInstantiated)
                }, anchor, true);
        }
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);

    }


    /// <summary>
    /// Centering waits until a frame after initData, after the grid has had a chance to reposition.
    /// Setting frameCount to -1 makes it run once per initData.
    /// </summary>
    void Update()
    {
        if (MenuLoaded && BGLoaded && frameCount != -1 && frameCount < Time.frameCount)
        {
            frameCount = -1;
            panelmenu.centerRoot.CenterObjectByIndex(0);
        }
    }

    void initData()
    {
        if (panelmenu != null)
        {
            if (efx == null)
            {
                efx = UnityEngine.Object.Instantiate(Resources.Load("prefabs/DoorShining")) as GameObject;
                efx.transform.parent = panelmenu.transform;
                efx.SetActive(false);
            }

            // Item i shows difficulty i+1, so the enum's first name gets no item; with four names,
            // three items get ids 1, 2 and 3.
            int num = Enum.GetNames(typeof(CYMEZO.Game.TowerDifficulty)).Length - 1;
            int childCount = panelmenu.gridRoot.transform.childCount;
            // Missing items are cloned from listItem; children beyond num are not touched by the
            // loop below.
            if (num > childCount)
            {
                for (int i = 0; i < num - childCount; ++i)
                    NGUITools.AddChild(panelmenu.gridRoot.gameObject, panelmenu.listItem);
            }

            childCount = panelmenu.gridRoot.transform.childCount;
            for (int i = 0; i < num; ++i)
            {
                Transform child = panelmenu.gridRoot.transform.GetChild(i);
                UIRefrence refrence = child.GetComponent<UIRefrence>();
                CYMEZO.Game.TowerDifficulty id = (CYMEZO.Game.TowerDifficulty)(i + 1);
                refrence.data = id;
                if (i < num)
                {
                    // Sprite and text keys come from the numeric id, so id 2 uses sprite "d2" and
                    // key "TXT_TOWER_difficulty_2_name".
                    refrence.objs[0].GetComponent<UISprite>().spriteName = "d" + (int)id;
                    refrence.objs[1].GetComponent<UILabel>().text = LanguageCache.Get("TXT_TOWER_difficulty_" + (int)id + "_name");
                    // Every item starts grey; refreshData colours only the centered one.
                    utils.NGUItools.SpriteChangeToGrey(child.gameObject, true);
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            // Remaining resets are the VIP-level maximum minus today's used count, so a maximum of
            // 3 with 1 used shows "2".
            int remainTimes = CYMEZO.Game.Calculation.Instance().GetMaxTowerResetTimes(LocalCache.Gamer.VIPLevel) - LocalCache.Gamer.TowerData.DailyResetTimes;
            panelmenu.setRemainTimes(remainTimes + string.Empty);
            panelmenu.gridRoot.repositionNow = true;
            // Each time the center control finishes moving, the highlight, effect and hint follow
            // the new center.
            panelmenu.centerRoot.onFinished = refreshData;
            refreshData();

            frameCount = Time.frameCount;
        }
    }
    /// <summary>
    /// Reads the centered index, moves the effect onto that item, sets the hint, then colours the
    /// centered item and greys and resets the rest.
    /// </summary>
    void refreshData()
    {
        if (panelmenu != null)
        {
            int index = panelmenu.centerRoot.getCenterIndex();
            Transform child = panelmenu.gridRoot.transform.GetChild(index);
            if (efx != null)
            {
                efx.transform.parent = child;
                efx.transform.localPosition = Vector3.zero;
                efx.transform.localScale = Vector3.one;
                efx.SetActive(true);
            }
            UIRefrence refrence = child.GetComponent<UIRefrence>();
            CYMEZO.Game.TowerDifficulty id = (CYMEZO.Game.TowerDifficulty)refrence.data;
            // 设置描述
            int reqLevel = CYMEZO.Game.Calculation.Instance().GetRequireLevel(id);
            // When the player's level is too low, the hint shows the required level instead of the
            // difficulty description.
            if (reqLevel > LocalCache.Gamer.Level)
            {
                panelmenu.setHint(string.Format(TxtConstants.TXT_LEVELNOTENOUGH, reqLevel));
            }
            else
            {
                panelmenu.setHint(LanguageCache.Get("TXT_TOWER_difficulty_" + (int)id + "_desc"));
            }

            for (int i = 0; i < panelmenu.gridRoot.transform.childCount; ++i)
            {
                child = panelmenu.gridRoot.transform.GetChild(i);
                if (i == index)
                {
                    // The scale tween is replayed only when the selection has changed since the
                    // last refresh.
                    if (currentIndex != index)
                    {
                        child.GetComponent<TweenScale>().enabled = true;
                        child.GetComponent<TweenScale>().ResetToBeginning();
                        child.GetComponent<TweenScale>().Play();
                    }

                    utils.NGUItools.SpriteChangeToColor(child.gameObject, Color.white, true);
                }
                else
                {
                    utils.NGUItools.SpriteChangeToGrey(child.gameObject, true);
                    child.GetComponent<TweenScale>().ResetToBeginning();
                    child.GetComponent<TweenScale>().enabled = false;
                }
            }

            currentIndex = index;
        }
    }

    void clearData()
    {
    }

    void onOpenCompleted(GameObject go)
    {
    }

    /// <summary>
    /// Wires the enter, shop and close buttons, then builds the grid contents.
    /// </summary>
    void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;
        if (windowPanel != null)
        {
            panelmenu = windowPanel.GetComponent<UITowerDifficultMenu>();
            panelmenu.registEnterClick(onEnterClick);
            panelmenu.registShopClick(onShopClick);
            panelmenu.registCloseClick(close);
            MenuLoaded = true;
            needRefresh = true;
            initData();
        }
    }

    /// <summary>
    /// The parameter hides the field, hence the explicit this. The panel opens after a 0.01 second
    /// delay, and the camera pause and bar hiding here are undone in destory.
    /// </summary>
    void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence refrence = this.windowBG.GetComponent<UIRefrence>();
            BGLoaded = true;

            bgmenu = this.windowBG.GetComponent<UIFullBGMenu>();
            if (bgmenu != null)
            {
                bgmenu.setBGAtlas(4);
            }
            Invoke("openPanel", 0.01f);
            model.GameManager.getInstance().pauseMainCamera();
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        }
    }

    void onShopClick(object arg)
    {
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().onEnterTowerShop(null);
    }

    /// <summary>
    /// Repeats the level check from refreshData; on failure it shows a tip and sends nothing.
    /// Otherwise the waiting indicator stays up until enterTower stops it.
    /// </summary>
    void onEnterClick(object arg)
    {
        int index = panelmenu.centerRoot.getCenterIndex();
        Transform child = panelmenu.gridRoot.transform.GetChild(index);
        UIRefrence refrence = child.GetComponent<UIRefrence>();
        CYMEZO.Game.TowerDifficulty id = (CYMEZO.Game.TowerDifficulty)refrence.data;

        int reqLevel = CYMEZO.Game.Calculation.Instance().GetRequireLevel(id);
        if (reqLevel > LocalCache.Gamer.Level)
        {
            TipsManager.GetInstance().ShowTips(string.Format(TxtConstants.TXT_LEVELNOTENOUGH, reqLevel));
            return;
        }

        WaitingManager.getInstance().StartConnecting();
        COTK.Controllers.DataSender.EnterTower((int)id);
    }

    [COTK.Observer(COTK.NotifyType.GamerGainVIPExp)]
    public void vipLevelUp(model.GameEvent evt)
    {
        // The first event argument is cast to int; a positive value rebuilds the grid, which
        // recomputes the remaining resets from the VIP level and re-arms the centering in Update.
        int num = (int)evt.getArgs()[0];
        if (num > 0)
            initData();
    }

    [COTK.Observer(COTK.NotifyType.TowerEnter)]
    public void enterTower(model.GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        closeOnly(null);
        if (isHasBG)
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerThemeControl", windowBG);
        else
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/UITowerThemeControl", null);
    }
}
