/*
 * Applies shop replies from the server to the cached gamer's ShopList, then broadcasts a
 * notification so listeners can redraw. QueryShop replaces a whole shop, BuyItem takes one from a
 * sale slot's stock, and Refresh swaps in a new sale list along with its times. BuyItem and
 * Refresh only act on shops already in the cache, so that shop's QueryShop reply must have arrived
 * before them.
 */
using System;
using System.Collections.Generic;
using COTK;
using UnityEngine;
using COTK.Helpers;
using CYMEZO.Models;
using CYMEZO.Game;
using model;
using DrasaNia.Framework;
using CYMEZO.Client;

namespace COTK
{
    public static class ShopDispatcher
    {
        public static void QueryShop(Message msg)
        {
            Shop shop = SerializationHelper.Deserialize<Shop>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            // Removing every cached shop with the same ShopID before adding keeps one entry per
            // shop, and the fresh copy ends up last in the list.
            gamer.ShopList.RemoveAll(s => s.ShopID == shop.ShopID);
            gamer.ShopList.Add(shop);
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime(RefreshType.SHOP + shop.ShopID);
            GameEvent e = new GameEvent();
            e.addArgs(shop.ShopID);
            ClientNotifier.Instance().NotifyAll(NotifyType.ShopUpdate, e);
        }

        public static void BuyItem(Message msg)
        {
            int shopID = CollectionHelper.Get<int>(msg.Int, 0);
            int itemIndex = CollectionHelper.Get<int>(msg.Int, 1);
            Item item = SerializationHelper.Deserialize<Item>(CollectionHelper.Get<byte[]>(msg.Obj, 0));

            Shop shop = LocalCache.Gamer.ShopList.Find(s => s.ShopID == shopID);
            ShopSale sale = shop == null ? null : shop.SaleList.Find(s => s.Index == itemIndex);

            // An unknown shop or slot index drops the message without any notification, so no
            // listener hears of the purchase.
            if (sale == null)
            {
                return;
            }

            // The remaining stock is lowered locally instead of being read back from the server;
            // the bought Item is not stored here and reaches listeners only through the event.
            sale.Stack--;

            GameEvent e = new GameEvent();
            e.addArgs(shopID);
            e.addArgs(itemIndex);
            e.addArgs(item);
            ClientNotifier.Instance().NotifyAll(NotifyType.ShopBuyItem, e);
        }

        public static void Refresh(Message msg)
        {
            int shopID = CollectionHelper.Get<int>(msg.Int, 0);
            List<ShopSale> saleList = SerializationHelper.Deserialize<List<ShopSale>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            DateTime nextRefreshTime = CollectionHelper.Get<DateTime>(msg.Dat, 0);
            DateTime expireTime = CollectionHelper.Get<DateTime>(msg.Dat, 1);

            Shop shop = LocalCache.Gamer.ShopList.Find(s => s.ShopID == shopID);

            if (shop == null)
            {
                return;
            }

            // The server's list replaces the old one outright, so slot Index values are whatever
            // the new list carries.
            shop.SaleList = saleList;
            shop.NextRefreshTime = nextRefreshTime;
            shop.ExpireTime = expireTime;
            // Each refresh the server confirms adds one to the local daily count; nothing here
            // resets it.
            shop.DailyRefreshTimes++;

            GameEvent e = new GameEvent();
            e.addArgs(shopID);
            ClientNotifier.Instance().NotifyAll(NotifyType.ShopUpdate, e);
        }
    }
}
