/*
 * Handles the server's payment messages. CreatePayment reads the order strings and type IDs, stops
 * the waiting indicator, and stores the price, a shortened token and the extra info in VarHolder.
 * It then records a ready-to-pay statistic and starts the SDK payment. FinishPayment reports
 * completion with those same VarHolder values, so it depends on CreatePayment having run first.
 */
using System;
using System.Linq;
using COTK;
using COTK.Game;
using UnityEngine;
using COTK.Helpers;
using CYMEZO.Models;
using CYMEZO.Game;
using model;
using DrasaNia.Framework;
using CYMEZO.Client;

namespace COTK
{
    public static class SDKDispatcher
    {
        public static void CreatePayment(Message msg)
        {
            Debug.Log("on receive create payment");
            string orderNo = CollectionHelper.Get<string>(msg.Str, 0);
            string buyToken = CollectionHelper.Get<string>(msg.Str, 1);
            string extraInfo = CollectionHelper.Get<string>(msg.Str, 2);
            int payTypeID = CollectionHelper.Get<int>(msg.Int, 0);
            int amountTypeID = CollectionHelper.Get<int>(msg.Int, 1);
            WaitingManager.getInstance().StopConnecting();
            Debug.Log("receive pay message");
            VarHolder.UserPayAmount = CYMEZO.Game.Calculation.Instance().GetPayAmount(payTypeID);
            // Keeps at most the first 30 characters: a 45-character token is stored as its first
            // 30, and a 12-character one is stored whole. StartPay still receives the full token.
            VarHolder.UserBuyToken = buyToken.Substring(0, Math.Min(30, buyToken.Length));
            VarHolder.UserPayInfo = extraInfo;
            StatisticTools.ReadyToPay(VarHolder.UserBuyToken, VarHolder.UserPayAmount);
            Plugin.SDK.StartPay(payTypeID, buyToken, LocalCache.serverID.ToString(), VarHolder.UserBuyItemSubject, extraInfo, delegate(bool result) { });
        }

        public static void FinishPayment(Message msg)
        {
            StatisticTools.PayOver(VarHolder.UserBuyToken, VarHolder.UserPayAmount);
        }
    }
}
