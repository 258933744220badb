/*
 * Runs the tavern screen as an NUIManager, with a main panel and a full-screen background loaded
 * together. When the background appears, the main camera is paused and the main menu's other bars
 * are hidden. destory restores both before destroying this object. The tavern menu's buttons push
 * hero-related windows through MainUIManager, passing the background object as their argument. Its
 * close button calls this manager's close.
 */
using UnityEngine;
using ui;

public class TavernUIManager : NUIManager {
    protected const string UI_PREFAB = "tavernMainMenuPanel";
    protected const string BG_PREFAB = "UIFullBG";

    protected GameObject window;
    protected GameObject windowBG;
    protected UITarvenMenu menu;
    public TavernUIManager() { }

    public override void open(object arg)
    {
        UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB }, onOpenCompleted,
                                       new OnInstantiateOver[] { onInstantiated, onBgInstantiated },
                                       anchor, true);
    }

    public override void reopen(object arg)
    {
        if (windowBG != null)
        {
            // Reapplies the camera pause and bar hiding for the kept background, then reloads only
            // the main panel.
            onBgInstantiated(windowBG);
            UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
        }
        else
        {
            open(null);
        }
    }

    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }

        if (windowBG != null)
        {
            UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
            bg.close();
        }
        // Undoes the camera pause and bar hiding from onBgInstantiated; the two must stay paired.
        model.GameManager.getInstance().restoreMainCamera();
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        Destroy(gameObject);
    }

    public override void hide(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
    }

    void init()
    {
    }

    void Start()
    {
        init();
    }

    //-------------------------------- call back --------------------------------------------
    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {

        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<UITarvenMenu>();
            menu.registHeroDexClick(menuCreateHeroDex);
            menu.registHeroInfoClick(menuCreateMainMenu);
            menu.registFormationClick(menuCreateHeroFormation);
            menu.registSellClick(menuCreateHeroSell);
            menu.registMergeClick(menuCreateHeroMerge);
            menu.registEvoClick(menuCreateHeroEvo);   
            // Close is wired last, after every content button.
            menu.registCloseClick(this.close);        
        }
    }

    private void onBgInstantiated(GameObject windowBG)
    {
        this.windowBG = windowBG;
        if (this.windowBG != null)
        {
            UIRefrence refrence = this.windowBG.GetComponent<UIRefrence>();
            // The camera stays paused until destory restores it.
            model.GameManager.getInstance().pauseMainCamera();
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        }
    }

    private void menuCreateHeroSell(object args)
    {
        // Each push hands windowBG to the new window as its argument.
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroSellMenuControl", windowBG);
    }
    private void menuCreateHeroDex(object args)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroDexMenuControl", windowBG);
    }

    private void menuCreateMainMenu(object args)
    {
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", windowBG);

    }


    private void menuCreateHeroMerge(object args)
    {

    }

    private void menuCreateHeroEvo(object args)
    {
    }

    private void menuCreateHeroFormation(object args)
    {
        // The formation button opens the equipment list window.
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipListMenuControl", windowBG);
    }

    private void menuSaveFormation(object args)
    {
    }
}
