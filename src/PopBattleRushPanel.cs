/*
 * Runs the rush popup for a campaign: it shows daily rush counts, energy and rush coupons, and
 * works out how many runs the multi-run button offers. open takes the campaign and three callbacks
 * and loads the menu plus a small hero-head prefab. Once opening completes, the panel binds to
 * ClientNotifier so its Observer methods receive rush, history, energy and item updates, and
 * destory unbinds it. Clicks go to the caller, and a multi-run request is replaced by the computed
 * count.
 */
using COTK;
using model;
using model.hero;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;

public class PopBattleRushPanel : PopManager
{
    #region property

    protected const string UI_PREFAB = "PopBattleRushMenu";
    protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";

    protected PopBattleRushMenu menu;
    protected HeroHeadPrefab heroList;

    protected GameObject window = null;
    protected GameObject[] heroItems = null;
    protected GameObject playerHead = null;

    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    protected bool HeadLoaded = false;
    private CampaignHistory campaign;

    private OnEvent buttonFormationClick;
    private OnEvent buttonRushClick;
    private OnEvent buttonCloseClick;

    /// <summary>
    /// Run count offered by the multi-run button; resetRushTimes recomputes it, and it starts at
    /// 10.
    /// </summary>
    private int times = 10;

    #endregion

    void Update()
    {
        if (needRefresh && MenuLoaded && HeadLoaded)
        {
            initFormation();
            needRefresh = false;
        }
    }

    public override void destory(object arg)
    {
        ClientNotifier.Instance().Unbind<PopBattleRushPanel>(this);
        if (menu != null)
        {
            menu.close();
        }
        if (heroList != null)
        {
            heroList.close();
        }
        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Expects at least four entries: the CampaignHistory, then the formation, rush and
            // close callbacks; a null entry leaves its field unchanged.
            List<object> args = (List<object>)arg;
            if (args[0] != null)
            {
                campaign = (CampaignHistory)args[0];
            }
            if (args[1] != null)
            {
                buttonFormationClick = (OnEvent)args[1];
            }
            if (args[2] != null)
            {
                buttonRushClick = (OnEvent)args[2];
            }
            if (args[3] != null)
            {
                buttonCloseClick = (OnEvent)args[3];
            }
        }


        string[] name = new string[2] { UI_PREFAB, HEROITEM_PREFAB };
        ui.OnInstantiateOver[] func = new ui.OnInstantiateOver[2] { onInstantiated, onHeroItemInstantiated };
        ui.UIManager.getInstance().openUI(name, onOpenCompleted, func, anchor);
    }

    // 打开界面交互结束回调
    private void onOpenCompleted(GameObject go)
    {
        // This binding routes events to the Observer-tagged methods below; destory undoes it.
        ClientNotifier.Instance().Bind<PopBattleRushPanel>(this);
    }

    private void onFormationClick(object arg)
    {
        if (buttonFormationClick != null)
        {
            buttonFormationClick(campaign);
        }
    }

    private void onRushClick(object arg)
    {
        if (arg != null)
        {
            // The argument is the run count as a string, and any value above 1 becomes the
            // computed times: "10" with times 7 forwards "7", while "1" passes through unchanged.
            int rushTimes = int.Parse((string)arg);
            if (rushTimes > 1)
            {
                rushTimes = times;
            }
            if (buttonRushClick != null)
            {
                buttonRushClick(rushTimes + string.Empty);
            }
        }
    }

    private void onCloseClick(object arg)
    {
        if (buttonCloseClick != null)
        {
            buttonCloseClick(campaign);
        }
    }

    //rushUI
    // 资源加载成功回调
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopBattleRushMenu>();
            menu.registerCloseClick(onCloseClick);
            menu.registerFormationClick(onFormationClick);
            menu.registerRushClick(onRushClick);

            MenuLoaded = true;

            needRefresh = true;

            // initData runs straight from this callback rather than from Update, so open must
            // already have set campaign for the labels to fill.
            initData();
        }
    }

    //heroUI
    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = heroItem.GetComponent<HeroHeadPrefab>();
            heroItems = heroList.atlasPrefab;

            HeadLoaded = true;
        }
    }

   
    private void initData()
    {
        if (menu != null &&campaign !=null)
        {
            int dailyCampaignAuto = LocalCache.Gamer.DailyAutoCampaignTimes;
            int dailyCampaignMax = Calculation.Instance().GetDailyMaxAutoCampaignTimes(LocalCache.Gamer.VIPLevel);
            // Counters show as used/max text, where the maximum comes from the VIP level for
            // rushes and from the player level for energy; with no coupon item the count shows 0.
            menu.setRushTimes(dailyCampaignAuto + "/" + dailyCampaignMax);
            menu.setRushEnergy(campaign.Data.CostEnergy + string.Empty);
            int maxEnergy = Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level);
            menu.setTotalEnergy(LocalCache.Gamer.Energy + "/" + maxEnergy);
            Item item = ItemHelper.getRushCoupon(LocalCache.Gamer);
            if (item != null)
            {
                menu.setRushCoupon(item.Number + string.Empty);
            }
            else
            {
                menu.setRushCoupon("0");
            }
            
            resetRushTimes();
        }
    }

    /// <summary>
    /// Works out times from the campaign's daily cap and the coupon count, never above 10. With a
    /// cap, the remaining runs are clamped to 0..10 and a smaller coupon count wins: cap 5 with 2
    /// runs used leaves 3, so 1 coupon gives times 1 and 8 coupons give 3. With no cap
    /// (DailyMaxNumber 0 or less), times is the coupon count up to 10, or 10 when there are no
    /// coupons.
    /// </summary>
    private void resetRushTimes()
    {
        if (menu != null && campaign!=null)
        {
            Item item = ItemHelper.getRushCoupon(LocalCache.Gamer);

            if (campaign.Data.DailyMaxNumber > 0)
            {
                int num = Mathf.Max(0, Mathf.Min(campaign.Data.DailyMaxNumber - campaign.DailyTimes, 10));
                if (item != null && item.Number < num)
                {
                    times = Mathf.Min(item.Number, 10);
                    menu.setRushTenTimes(Mathf.Min(item.Number, 10) + string.Empty);
                }
                else
                {
                    times = Mathf.Min(num, 10);
                    menu.setRushTenTimes(Mathf.Min(num, 10) + string.Empty);
                }
            }
            else
            {
                if (item != null)
                {
                    if (item.Number > 0)
                    {
                        times = Mathf.Min(item.Number, 10);
                        menu.setRushTenTimes(Mathf.Min(item.Number, 10) + string.Empty);
                    }
                    else
                    {
                        times = 10;
                        menu.setRushTenTimes(10 + string.Empty);
                    }
                }
                else 
                {
                    times = 10;
                    menu.setRushTenTimes(10 + string.Empty);
                }
            }

            // When no runs remain, for example when the daily cap is used up or a capped campaign
            // meets a coupon count of 0, the panel closes itself.
            if (times <= 0)
            {
                close(null);
            }
        }
    }

    //formationsUI
    private void initFormation()
    {
    }

    /// <summary>
    /// After an auto-battle result, refreshes the daily rush count and energy labels.
    /// </summary>
    [Observer(NotifyType.CampaignAuto)]
    public void rushResult(GameEvent evt)
    {
        if (menu != null)
        {
            int dailyCampaignAuto = LocalCache.Gamer.DailyAutoCampaignTimes;
            int dailyCampaignMax = Calculation.Instance().GetDailyMaxAutoCampaignTimes(LocalCache.Gamer.VIPLevel);
            menu.setRushTimes(dailyCampaignAuto + "/" + dailyCampaignMax);
            int maxEnergy = Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level);
            menu.setTotalEnergy(LocalCache.Gamer.Energy + "/" + maxEnergy);
        }
    }

    [Observer(NotifyType.CampaignRenewHistory)]
    public void renewCampaign(GameEvent evt)
    {
        if (menu != null)
        {
            // A renewed campaign history can change DailyTimes, so the run count is recomputed,
            // and that may close the panel.
            resetRushTimes();
        }
    }

    [Observer(NotifyType.GamerChangeEnergy)]
    public void onGamerChangeEnergy(GameEvent evt)
    {
        if (menu != null)
        {
            int maxEnergy = Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level);
            menu.setTotalEnergy(LocalCache.Gamer.Energy + "/" + maxEnergy);
        }
    }

    [Observer(NotifyType.ItemListUpdate)]
    public void onGamerChangeCounpon(GameEvent evt)
    {
        if (menu != null)
        {
            Item item = ItemHelper.getRushCoupon(LocalCache.Gamer);

            if (item != null)
            {
                menu.setRushCoupon(item.Number + string.Empty);
            }
            else
            {
                menu.setRushCoupon("0");
            }

            // Below VIP level 1, running out of coupons closes the panel; at higher VIP levels it
            // stays open.
            if (LocalCache.Gamer.VIPLevel < 1)
            {
                if (item == null || item.Number <= 0)
                {
                    close(null);
                }
            }
            
        }
    }
}
