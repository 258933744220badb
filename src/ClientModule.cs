/*
 * Persistent Unity component that starts and supervises the network client. On Start it maps each
 * GameLogType to a dispatcher handler, binds itself to ClientNotifier so its [Observer] methods
 * receive the Reconnecting, Reconneted and Relogin notifications, and then initializes GameClient.
 * Every frame, Update pumps incoming messages. When a logged-in session times out while
 * connecting, Update asks the player whether to reconnect. Reconnect retries through DataSender
 * while the attempt count stays below five and then falls back to Relogin, which offers a logout
 * through the SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;

using COTK;
using COTK.Game;
using chameleon;
using CYMEZO.Client;

using model;
using COTK.Models;
using COTK.Controllers;
using AssemblyCSharp;

public class ClientModule : MonoBehaviour
{
    void Awake()
    {
        // Keeps this object across scene loads, so its Update loop and its notifier bindings
        // outlive the first scene.
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {

        // Routes are registered and this object is bound before GameClient.Initialize is called,
        // so the handlers are in place before the client starts.
        InitializeDispatcherRouteTable();

        ClientNotifier.Instance().Bind<ClientModule>(this);

        var envVariables = new Dictionary<string, string>();
        // Initialize receives an empty environment dictionary.
        GameClient.Instance().Initialize(envVariables);
    }

    void Update()
    {
        // Each Escape press calls ChameleonSDK.destroy; the message pump below still runs in the
        // same frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("escape pressed...");
            ChameleonSDK.destroy();
        }

        try
        {
            var client = GameClient.Instance();
            // Exceptions from message processing or from the timeout check are logged with
            // Debug.LogException instead of leaving Update.
            client.ProcessMessage();

            // All four conditions must hold. Relogin sets VarHolder.Relogin to true, so once a
            // relogin prompt has been shown this branch stays shut for as long as the flag remains
            // true.
            if (client.HasTimeout == true && LocalCache.Gamer != null && //保证已经登录成功
                VarHolder.Relogin == false &&    //确保不是重复发登录
                WaitingManager.IsConnecting == true)
            {
                // IsReconnecting is set and the waiting indicator is stopped before the dialog
                // opens, so the prompt takes the place of the connecting state.
                client.IsReconnecting = true;
                WaitingManager.getInstance().StopConnecting();
                client.RefreshTimeoutTime(); //把超时检查时间设定为无效10分钟,防止时序关系出现多发登陆超时检查的情况
                client.ShowReconnectingDialog = true; //不显示重复登录的提示框，防止恢复重复出现
                // The callback clears ShowReconnectingDialog, pushes the timeout back again and
                // calls Reconnect directly rather than through ClientNotifier.
                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, model.TxtConstants.TXT_CONNECTTIMEOUT, model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, delegate(object[] data)
                {
                    client.ShowReconnectingDialog = false;
                    client.RefreshTimeoutTime(); //把超时检查时间设定为无效10分钟,防止时序关系出现多发登陆超时检查的情况
                    Reconnect(null);
                });
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Declared without the bool parameter Unity can pass, so it runs on both pausing and resuming.
    /// </summary>
    void OnApplicationPause()
    {
        DCAgent.onPause();
        AppDelegate.RestoreSignal();
    }

    /// <summary>
    /// Likewise runs on both gaining and losing focus, so DCAgent.onResume and RestoreSignal are
    /// also called when focus is lost.
    /// </summary>
    void OnApplicationFocus()
    {
        DCAgent.onResume();
        AppDelegate.RestoreSignal();
    }

    void OnGUI()
    {
    }

    void OnApplicationQuit()
    {
        // The statistics logout is sent before the client disconnects.
        StatisticTools.Logout();
        GameClient.Instance().Disconnect();
    }

    /// <summary>
    /// Reached both through ClientNotifier for NotifyType.Reconnecting and directly from the
    /// timeout dialog in Update.
    /// </summary>
    [Observer(NotifyType.Reconnecting)]
    public void Reconnect(GameEvent evt)
    {
        //Reconnect时就不需要重读游戏数据了
        WaitingManager.getInstance().StartConnecting();

        // This class only raises the count and never resets it. Starting from zero, calls one to
        // four send DataSender.Reconnect(false), and the fifth call and every later one go to
        // Relogin.
        GameClient.Instance().ReconnectTimes++;

        // Logged at error level so each attempt number stands out, e.g. "Reconnect 3 Time".
        Debug.LogError(string.Format("Reconnect {0} Time", GameClient.Instance().ReconnectTimes));

        if (GameClient.Instance().ReconnectTimes < 5)
        {
            DataSender.Reconnect(false);
        }
        else
        {
            Relogin(null);
        }
    }

    [Observer(NotifyType.Reconneted)]
    public void Reconnected(GameEvent evt)
    {
        Debug.Log("Reconnected");
        //Reconnect成功时不需要再次刷新界面

        WaitingManager.getInstance().StopConnecting();
    }

    /// <summary>
    /// Called by notification and also as Reconnect's fallback once the attempt count reaches five.
    /// </summary>
    [Observer(NotifyType.Relogin)]
    public void Relogin(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        // Setting this flag shuts the timeout branch in Update, which requires it to be false.
        VarHolder.Relogin = true;
        // backToHome is the callback handed to this prompt.
        MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, model.TxtConstants.TXT_RELOGIN, model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, backToHome);
    }

    private void backToHome(object[] args)
    {
        // The path ends in the plugin SDK's Logout; this class does nothing more after it.
        COTK.Plugin.SDK.Logout();
    }

    /// <summary>
    /// Binds each GameLogType to a static handler that takes a Message. One handler can serve
    /// several types: DepositGain and DepositPay both go to GamerDispatcher.DepositChange.
    /// </summary>
    void InitializeDispatcherRouteTable()
    {
        RenewRoute(GameLogType.Fail,
                   CoreDispatcher.Error);

        RenewRoute(GameLogType.InvalidAuthority, CoreDispatcher.InvalidPassport);

        RenewRoute(GameLogType.Create, CoreDispatcher.Create);
        RenewRoute(GameLogType.LoginResult, CoreDispatcher.Login);
        RenewRoute(GameLogType.Relogin, CoreDispatcher.Relogin);
        RenewRoute(GameLogType.SetConnectionInfo, CoreDispatcher.SetReconnectKey);
        RenewRoute(GameLogType.Logout, CoreDispatcher.Logout);

        RenewRoute(GameLogType.SetChargeAPI, CoreDispatcher.SetChargeAPI);
        RenewRoute(GameLogType.GamerInfoQuery, GamerDispatcher.QueryGamerInfo);
        RenewRoute(GameLogType.GamerGainExp, GamerDispatcher.GainExp);
        RenewRoute(GameLogType.GamerGainVIPExp, GamerDispatcher.GainVIPExp);
        RenewRoute(GameLogType.GamerChangeEnergy, GamerDispatcher.ChangeEnergy);
        RenewRoute(GameLogType.DepositGain, GamerDispatcher.DepositChange);
        RenewRoute(GameLogType.DepositPay, GamerDispatcher.DepositChange);
        RenewRoute(GameLogType.ObjectiveRenew, GamerDispatcher.ObjectiveRenew);
        RenewRoute(GameLogType.GamerBuyMoney, GamerDispatcher.BuyMoney);
        RenewRoute(GameLogType.GamerBuyEnergy, GamerDispatcher.BuyEnergy);
        RenewRoute(GameLogType.GamerDailyRenew, GamerDispatcher.DailyRenew);
        RenewRoute(GameLogType.GamerEnergyRestore, GamerDispatcher.RestoreEnergy);
        RenewRoute(GameLogType.GamerSign, GamerDispatcher.Sign);
        RenewRoute(GameLogType.GamerGetOnlineReward, GamerDispatcher.GetOnlineReward);
        RenewRoute(GameLogType.GamerBuyMonthVIP, GamerDispatcher.BuyMonthVIP);
        RenewRoute(GameLogType.GamerChargedRMB, GamerDispatcher.BuyRMB);
        RenewRoute(GameLogType.GamerExchangedCDKey, GamerDispatcher.ExchangedCDKey);
        RenewRoute(GameLogType.GamerChangeName, GamerDispatcher.ChangeName);

        RenewRoute(GameLogType.ChatAnnouncementQuery, ChatDispatcher.QueryAnnouncementList);
        RenewRoute(GameLogType.ChatAnnouncement, ChatDispatcher.Announcement);
        // GameLogType.ChatMessage is passed again further down with ChatDispatcher.ReceiveMessage;
        // which handler ends up serving it depends on how GameClient.RenewRoute treats a repeated
        // key.
        RenewRoute(GameLogType.ChatMessage, ChatDispatcher.Chat);

        RenewRoute(GameLogType.BattleResult, BattleDispatcher.BattleResult);

        RenewRoute(GameLogType.HeroWikiQuery, HeroDispatcher.QueryHeroWikiList);
        RenewRoute(GameLogType.HeroAdd, HeroDispatcher.AddHero);
        RenewRoute(GameLogType.HeroMerge, HeroDispatcher.Merge);
        RenewRoute(GameLogType.HeroSell, HeroDispatcher.Sell);
        RenewRoute(GameLogType.HeroEvolve, HeroDispatcher.Evolve);
        RenewRoute(GameLogType.HeroUpgradeRank, HeroDispatcher.UpgradeRank);
        RenewRoute(GameLogType.HeroBuyCapacity, HeroDispatcher.BuyHeroSlot);
        RenewRoute(GameLogType.HeroForge, HeroDispatcher.Forge);
        RenewRoute(GameLogType.HeroPowerUp, HeroDispatcher.PowerUp);
        RenewRoute(GameLogType.HeroUpgradeSkill, HeroDispatcher.UpgradeSkill);

        RenewRoute(GameLogType.FormationRenew, FormationDispatcher.RenewFormation);

        RenewRoute(GameLogType.ItemEquip, ItemDispatcher.EquipItem);
        RenewRoute(GameLogType.ItemSell, ItemDispatcher.SellItem);
        RenewRoute(GameLogType.ItemForge, ItemDispatcher.ForgeItem);

        RenewRoute(GameLogType.QuestAccept, QuestDispatcher.AcceptQuest);
        RenewRoute(GameLogType.QuestComplete, QuestDispatcher.CompleteQuest);

        RenewRoute(GameLogType.CampaignEnter, CampaignDispatcher.EnterCampaign);
        RenewRoute(GameLogType.CampaignAuto, CampaignDispatcher.AutoCampaign);
        RenewRoute(GameLogType.CampaignRenewHistory, CampaignDispatcher.RenewCampaignHistory);
        RenewRoute(GameLogType.CampaignQueryEntryList, CampaignDispatcher.QueryCampaignEntryList);

        RenewRoute(GameLogType.MailListQuery, MailDispatcher.QueryMailList);
        RenewRoute(GameLogType.MailListAdd, MailDispatcher.AddMailList);
        RenewRoute(GameLogType.MailListDelete, MailDispatcher.DeleteMail);
        RenewRoute(GameLogType.MailAdd, MailDispatcher.AddMail);
        RenewRoute(GameLogType.MailRead, MailDispatcher.ReadMail);
        RenewRoute(GameLogType.MailGetReward, MailDispatcher.GetMailReward);

        RenewRoute(GameLogType.ShopQuery, ShopDispatcher.QueryShop);
        RenewRoute(GameLogType.ShopBuyItem, ShopDispatcher.BuyItem);
        RenewRoute(GameLogType.ShopRefresh, ShopDispatcher.Refresh);

        RenewRoute(GameLogType.GachaQuery, GachaDispatcher.QueryGacha);
        RenewRoute(GameLogType.GachaBuy, GachaDispatcher.BuyGacha);

        RenewRoute(GameLogType.ArenaQuery, ArenaDispatcher.QueryArena);
        RenewRoute(GameLogType.ArenaNew, ArenaDispatcher.StartArena);
        RenewRoute(GameLogType.ArenaRefreshOpponent, ArenaDispatcher.RefreshOpponentList);
        RenewRoute(GameLogType.ArenaChallenge, ArenaDispatcher.Challenge);
        RenewRoute(GameLogType.ArenaFinishChallenge, ArenaDispatcher.FinishChallenge);
        RenewRoute(GameLogType.ArenaBeChallenged, ArenaDispatcher.BeChallenged);
        RenewRoute(GameLogType.ArenaCleanCooldown, ArenaDispatcher.CleanCooldown);
        RenewRoute(GameLogType.ArenaFinish, ArenaDispatcher.FinishArena);
        RenewRoute(GameLogType.ArenaQueryRank, ArenaDispatcher.QueryArenaRank);

        RenewRoute(GameLogType.LegendCampaignEnter, LegendDispatcher.EnterLegendCampaign);
        RenewRoute(GameLogType.LegendCampaignFinish, LegendDispatcher.FinishLegendCampaign);
        RenewRoute(GameLogType.LegendCampaignChestOpen, LegendDispatcher.OpenLegendCampaignChest);

        RenewRoute(GameLogType.LegendChestOpen, LegendDispatcher.OpenLegendChest);
        RenewRoute(GameLogType.LegendReset, LegendDispatcher.ResetLegend);

        RenewRoute(GameLogType.LadderQuery_Level, LadderDispatcher.QueryLadder_Level);
        RenewRoute(GameLogType.LadderQuery_Strength, LadderDispatcher.QueryLadder_Strength);
        
        RenewRoute(GameLogType.SpecialActivityListQuery, SpecialActivityDispatcher.QuerySpecialActivityList);
        RenewRoute(GameLogType.SpecialActivityQueryDailyGacha, SpecialActivityDispatcher.QueryDailyGacha);
        RenewRoute(GameLogType.SpecialActivityDailyGacha, SpecialActivityDispatcher.DailyGacha);
        RenewRoute(GameLogType.SpecialActivityQuery, SpecialActivityDispatcher.QuerySpecialActivity);

        RenewRoute(GameLogType.PaymentCreated, SDKDispatcher.CreatePayment);
        RenewRoute(GameLogType.PaymentDone, SDKDispatcher.FinishPayment);

        RenewRoute(GameLogType.RewardGet, GamerDispatcher.GetReward);
        RenewRoute(GameLogType.RewardAdd, GamerDispatcher.AddReward);
        RenewRoute(GameLogType.RewardHistoryAdd, GamerDispatcher.AddRewardHistory);
        RenewRoute(GameLogType.RewardRemove, GamerDispatcher.RewardRemoveDone);

        RenewRoute(GameLogType.PassportInfo, GamerDispatcher.SetSDKInfo);

        RenewRoute(GameLogType.LadderQuery_ChargeRMB, LadderDispatcher.QueryLadder_Charge);
        RenewRoute(GameLogType.LadderQuery_ConsumeRMB, LadderDispatcher.QueryLadder_Consume);

        RenewRoute(GameLogType.TowerEnter, TowerDispatcher.EnterTower);
        RenewRoute(GameLogType.TowerBattleEnter, TowerDispatcher.EnterTowerBattle);
        RenewRoute(GameLogType.TowerChestOpen, TowerDispatcher.OpenTowerChest);
        RenewRoute(GameLogType.TowerReset, TowerDispatcher.ResetTower);
        RenewRoute(GameLogType.TowerFinish, TowerDispatcher.FinishTowerBattle);

        RenewRoute(GameLogType.ChatMessageQuery, ChatDispatcher.QueryMessageList);
        RenewRoute(GameLogType.ChatWhisperQuery, ChatDispatcher.QueryWhisperList);
        RenewRoute(GameLogType.ChatWhisper, ChatDispatcher.ChatToFriend);
        RenewRoute(GameLogType.ChatMessage, ChatDispatcher.ReceiveMessage);
        RenewRoute(GameLogType.DailyChatTimesUpdate, ChatDispatcher.DailyChatTimesUpdate);

        RenewRoute(GameLogType.SocialBlackListQuery, SocialDispatcher.QueryBlackList);
        RenewRoute(GameLogType.SocialBlackListChange, SocialDispatcher.ChangeBlackList);
    }

    void RenewRoute(GameLogType logType, Action<Message> action)
    {
        // The enum is cast to int, so routes are keyed by the numeric value of each GameLogType.
        GameClient.Instance().RenewRoute((int)logType, action);
    }
}
