/*
 * Shows a popup for buying extra arena attempts and forwards its three button clicks to callbacks
 * supplied by the opener. open reads optional back, VIP and use callbacks from its argument, then
 * loads the prefab. Once the prefab is instantiated, initData shows the remaining purchases, the
 * daily maximum for the gamer's VIP level and the cost of the next purchase. Each button closes
 * this popup first and then invokes its callback if one was given.
 */
using UnityEngine;
using ui;
using COTK;
using System.Collections.Generic;
using CYMEZO.Game;

public class PopArenaBuyTimesPanel : PopManager
{

    protected const string UI_PREFAB = "PopArenaBuyTimes";

    protected PopArenaBuyTimes menu;
    protected GameObject window;
    protected bool needRefresh;
    protected bool MenuLoaded;

    private OnEvent buttonBackClick;
    private OnEvent buttonVipClick;
    private OnEvent buttonUseClick;

    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }

        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // A non-null arg must be a List<object> with at least three entries in back, VIP, use
            // order; a null entry leaves that button without a callback.
            List<object> list = (List<object>)arg;
            if (list[0] != null)
            {
                buttonBackClick = (OnEvent)list[0];              
            }

            if (list[1] != null)
            {
                buttonVipClick = (OnEvent)list[1];
            }

            if (list[2] != null)
            {
                buttonUseClick = (OnEvent)list[2];
            }
        }

        string[] toOpen = { UI_PREFAB };
        OnInstantiateOver[] toAction = { onInstantiated };
        UIManager.getInstance().openUI(toOpen, onOpenCompleted,
             toAction
            , anchor);
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = (PopArenaBuyTimes)this.window.GetComponent<PopArenaBuyTimes>();
            menu.registerBackClick(new OnEvent(onBackClick));
            menu.registerUseClick(new OnEvent(onUseClick));
            menu.registerVipClick(new OnEvent(onVipClick));
            MenuLoaded = true;
            needRefresh = true;

            initData();
        }
    }

    private void initData()
    { 
        if (menu != null)
        {
            int maxTime = Calculation.Instance().GetArenaDailyBuyTimes(LocalCache.Gamer.VIPLevel);
            // Remaining purchases today; a maximum of 5 with 2 already bought gives 3.
            int todayTime = maxTime - LocalCache.Gamer.ArenaDailyBuyTime;

            // The cost is looked up by the number of purchases already made today.
            int Cost = Calculation.Instance().GetArenaBuyCost(LocalCache.Gamer.ArenaDailyBuyTime);

            if (todayTime > 0)
            {
                menu.setTodayNum(todayTime + "", Color.white);
            }
            else
            {
                // A negative remainder is clamped to 0 and shown in red.
                todayTime = 0;
                menu.setTodayNum(todayTime + "", Color.red);

            }

            menu.setTodayMaxNum(maxTime + "");

            menu.setCost(Cost + "");

            // The VIP prompt appears only when no purchases remain.
            if (todayTime <= 0)
            {
                menu.showVip(true);
            }
            else
            {
                menu.showVip(false);
            }

        }

    }

    /// <summary>
    /// The popup is closed before the opener's callback is invoked.
    /// </summary>
    void onBackClick(object arg)
    {
        close(null);
        if (buttonBackClick != null)
        {
            buttonBackClick(arg);
        }
    }

    void onUseClick(object arg)
    {
        close(null);
        if (buttonUseClick != null)
        {
            buttonUseClick(arg);
        }
    }

    void onVipClick(object arg)
    {
        close(null);
        if (buttonVipClick != null)
        {
            buttonVipClick(arg);
        }
    }


}
