/*
 * Shows a pop-up for buying money with the same flow as the energy pop-up. open stores optional
 * "use" and "VIP" callbacks, onInstantiated wires the PopArenaBuyTimes buttons, and initData fills
 * the labels from Calculation. Unlike energy, the amount received here depends on the gamer's
 * level and on today's purchase count. Each button closes the pop-up before calling its stored
 * callback, if one was given.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using ui;

public class PopMainBuyMoneyManager : PopManager
{
    protected const string UI_PREFAB = "PopMainBuyMoney";
    
    protected PopArenaBuyTimes menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    private OnEvent buttonUseClick;
    private OnEvent buttonVipClick;

    public PopMainBuyMoneyManager()
    {
    }
    /// <summary>
    /// Closes the menu only if it was assigned during instantiation, then destroys this manager's
    /// GameObject.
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
            // Expects a List<object> with at least two entries: the use callback, then the VIP
            // callback; a null entry is skipped.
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
            int max_buy_times = Calculation.Instance().GetDailyBuyMoneyTimes(LocalCache.Gamer.VIPLevel);
            // Remaining purchases are the VIP maximum minus today's count; for example, a maximum
            // of 8 with 8 used gives 0, which is shown in red.
            int left_buy_times = max_buy_times - LocalCache.Gamer.DailyBuyMoneyTimes;
            // Cost and value are both keyed on purchases already made, so they describe the next
            // purchase.
            int cost = Calculation.Instance().GetDailyBuyMoneyCost(LocalCache.Gamer.DailyBuyMoneyTimes);
            // The amount of money gained varies with the gamer's level as well as with the
            // purchase count.
            int value = Calculation.Instance().GetDailyBuyMoneyValue(LocalCache.Gamer.Level, LocalCache.Gamer.DailyBuyMoneyTimes);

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
            // The VIP section stays hidden whatever the remaining count is.
            menu.showVip(false);
        }
    }

    private void onBackClick(object arg)
    {
        close(null);
    }

    private void onUseClick(object arg)
    {
        // Closes first, then calls the use callback with null rather than the button argument.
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
            // Forwards the VIP button's argument unchanged.
            buttonVipClick(arg);
        }
    }

}
