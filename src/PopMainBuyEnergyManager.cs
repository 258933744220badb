/*
 * Shows a pop-up for buying energy. open stores optional "use" and "VIP" callbacks from a list
 * argument and asks UIManager to instantiate the prefab. onInstantiated finds the PopArenaBuyTimes
 * component, wires its three buttons and fills the labels through initData, using the gamer's
 * cached VIP level and today's purchase count run through Calculation. Each button closes the
 * pop-up first and then forwards to the matching stored callback, if one was given.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using ui;

public class PopMainBuyEnergyManager : PopManager
{
    protected const string UI_PREFAB = "PopMainBuyEnergy";
    
    protected PopArenaBuyTimes menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    /// <summary>
    /// Taken from position 0 of the open argument and invoked with null after the use button closes
    /// the pop-up.
    /// </summary>
    private OnEvent buttonUseClick;
    /// <summary>
    /// Taken from position 1 of the open argument; it receives the VIP button's own argument
    /// unchanged.
    /// </summary>
    private OnEvent buttonVipClick;

    public PopMainBuyEnergyManager()
    {
    }
    /// <summary>
    /// Closes the menu only if onInstantiated assigned it, then destroys this manager's GameObject.
    /// </summary>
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
            // The argument must be a List<object> with at least two entries; a null entry leaves
            // the matching callback as it was.
            List<object> a = (List<object>)arg;
            if (a[0] != null)
            {
                buttonUseClick = (OnEvent)a[0];
            }
            if (a[1] != null)
            {
                buttonVipClick = (OnEvent)a[1];
            }
        }
        UIManager.getInstance().openUI(new string[]{UI_PREFAB}, onOpenCompleted, new OnInstantiateOver[]{onInstantiated}, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            // Buttons are registered before initData runs, so they are live as soon as the labels
            // are filled.
            menu = this.window.GetComponent<PopArenaBuyTimes>();    
            menu.registerBackClick(onBackClick);
            menu.registerUseClick(onUseClick);
            menu.registerVipClick(onVipClick);
            MenuLoaded = true;
            needRefresh = true;
            initData();
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            int max_buy_times = Calculation.Instance().GetDailyBuyEnergyTimes(LocalCache.Gamer.VIPLevel);
            // Remaining purchases are the VIP level's daily maximum minus purchases made today;
            // for example, a maximum of 5 with 3 used gives 2. A result of zero or below takes the
            // red branch.
            int left_buy_times = max_buy_times - LocalCache.Gamer.DailyBuyEnergyTimes;
            // The cost is looked up by the number of purchases already made, so it is the price of
            // the next purchase.
            int cost = Calculation.Instance().GetDailyBuyEnergyCost(LocalCache.Gamer.DailyBuyEnergyTimes);
            // Energy gained per purchase is one global value, not derived from the gamer's level
            // or purchase count.
            int value = GlobalVar.BuyRestoreEnergy;

            if (left_buy_times > 0)
            {
                menu.setTodayNum(""+left_buy_times, Color.white);
            }
            else
            {
                menu.setTodayNum(""+left_buy_times, Color.red);
            }
            menu.setTodayMaxNum("" + max_buy_times);
            menu.setCost("" + cost);
            menu.setNum("" + value);
            menu.showVip(false);
        }
    }

    private void onBackClick(object arg)
    {
        close(null);
    }

    private void onUseClick(object arg)
    {
        // close runs before the callback, so the caller's handler runs while the pop-up is already
        // closing.
        close(null);
        if(buttonUseClick != null)
        {
            buttonUseClick(null);
        }
    }

    private void onVipClick(object arg)
    {
        close(null);
        if(buttonVipClick != null)
        {
            buttonVipClick(arg);
        }
    }

}
