/*
 * Shows a confirmation pop-up for spending a resource. open unpacks the caller's parameter list (a
 * callback, cost text, description text and a resource type index) and asks UIManager to
 * instantiate the prefab. onInstantiated then wires the menu's back and use buttons and fills the
 * menu. Pressing use parses the cost and asks the main menu whether enough of that resource is
 * held. Only if so does it close the pop-up and invoke the caller's callback.
 */
using System.Collections.Generic;
using model;
using utils;

using UnityEngine;
using ui;
using CYMEZO.UIData;
using CYMEZO.Game;

public class PopMainResourceBuyManager : PopManager
{
    protected const string UI_PREFAB = "PopMainResourceBuy";
    protected PopArenaBuyTimes menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;

    private string cost = string.Empty;
    private string desc = string.Empty;

    private OnEvent buttonUseClick;
    private OnEvent buttonVipClick;

    private int type = 0;

    public PopMainResourceBuyManager()
    {
       
    }

    public override void destory(object arg)
    {
        if (menu != null)
            menu.close();
        Destroy(this.gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Expects at least four entries in a fixed order; a null entry keeps the field's
            // default, so cost stays empty and type stays 0.
            List<object> param = (List<object>)arg;
            if (param[0] != null)
                buttonUseClick = (OnEvent)param[0];
            if (param[1] != null)
                cost = (string)param[1];
            if (param[2] != null)
                desc = (string)param[2];
            if (param[3] != null)
                type = (int)param[3];
        }

        string[] prefabList = new string[1] { UI_PREFAB };
        OnInstantiateOver[] queueOvers = new OnInstantiateOver[1] { onInstantiated };
        UIManager.getInstance().openUI(prefabList, onOpenCompleted, queueOvers, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;

        if (this.window != null)
        {
            this.menu = this.window.GetComponent<PopArenaBuyTimes>();
            menu.registerBackClick(onBackClick);
            menu.registerUseClick(onUseClick);
            MenuLoaded = true;
            needRefresh = true;
            initData();
        }
    }
    private void initData()
    {
        if (menu != null)
        {
            menu.setCost(cost);
            menu.setNum(desc);
            // type indexes MenuData.ResName directly and is also cast to GameValueType in
            // onUseClick, so the same integer must mean the same resource in both places.
            menu.ResImg.spriteName = MenuData.ResName[type];
            menu.showVip(false);
        }
    }
    private void onBackClick(object arg)
    {
        close(null);
    }

    private void onUseClick(object arg)
    {
        // The cost arrives as display text; int.Parse throws if it was left empty or is not an
        // integer.
        int cost = int.Parse(this.cost);
        GameValueType type = (GameValueType)this.type;

        if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(cost, type, true)) {
            // close runs before the callback, so the callback is invoked after the close request
            // has already gone to MainUIManager.
            close(null);
            if (buttonUseClick != null)
                buttonUseClick(null);
        }
    }
}
