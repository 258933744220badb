// Stand-in for the game's server: the shop, charge, energy and money answers. A gamer's shops (ExtraData.ShopList)
// are made from ShopSource on first query, again once their refresh time passes and on a paid refresh; a good is
// sold once until then. Energy and money are bought with gems within Calculation's daily counts and costs. A charge
// only makes the order (PaymentCreated): the pay service credits a paid order, and it is not here, so nothing is
// credited.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        static bool AnswerShop(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.QueryShop:
                    QueryShop(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.RefreshShop:
                    RefreshShop(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.BuyItem:
                    BuyShopItem(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.BuyEnergy:
                    BuyEnergy(gamer, ticket, replies);
                    return true;
                case MessageCode.BuyMoney:
                    BuyMoney(gamer, ticket, replies);
                    return true;
                case MessageCode.ChargeRMB:
                    ChargeRMB(gamer, request, ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// QueryShop(shopID): ShopQuery, the gamer's shop as ShopDispatcher.QueryShop reads it (Obj[0] Shop). A shop
        /// the gamer has not seen, or whose refresh time has passed, gets new goods first.
        /// </summary>
        static void QueryShop(Gamer gamer, int shopID, int ticket, List<Message> replies)
        {
            ShopSource source = SourceCache<ShopSource>.GetSource(shopID);
            if (source == null)
            {
                replies.Add(Fail(GameExceptionType.ShopNotFound, ticket));
                return;
            }
            Shop shop = gamer.ExtraData.ShopList.Find(s => s.ShopID == shopID);
            if (shop == null)
            {
                shop = new Shop { ShopID = shopID };
                gamer.ExtraData.ShopList.Add(shop);
                RestockShop(gamer, shop);
            }
            else if (DateTime.Now >= shop.NextRefreshTime)
            {
                RestockShop(gamer, shop);
            }

            Message msg = new Message(GameLogType.ShopQuery, ticket);
            msg.AddObj(shop);
            replies.Add(msg);
        }

        /// <summary>
        /// RefreshShop(shopID): new goods for the price of today's next refresh (Calculation.GetShopRefreshPrice) in
        /// the shop's refresh currency, up to GlobalVar.MaxShopDailyRefreshTimes a day. DepositPay, then ShopRefresh
        /// as ShopDispatcher.Refresh reads it: Int[0] the shop, Obj[0] the goods, Dat[0] the next refresh, Dat[1]
        /// the expiry.
        /// </summary>
        static void RefreshShop(Gamer gamer, int shopID, int ticket, List<Message> replies)
        {
            Shop shop = gamer.ExtraData.ShopList.Find(s => s.ShopID == shopID);
            if (shop == null || shop.Data == null)
            {
                replies.Add(Fail(GameExceptionType.ShopNotFound, ticket));
                return;
            }
            if (!shop.Data.EnableRefresh)
            {
                replies.Add(Fail(GameExceptionType.ShopCannotRefresh, ticket));
                return;
            }
            if (shop.DailyRefreshTimes >= GlobalVar.MaxShopDailyRefreshTimes)
            {
                replies.Add(Fail(GameExceptionType.ShopRefreshTimeIsMax, ticket));
                return;
            }
            int price = Calculation.Instance().GetShopRefreshPrice(shop);
            GameValueType costType = shop.Data.RefreshCostType;
            if (gamer.ValueList.Get(costType) < price)
            {
                replies.Add(Fail(ShopNotEnough(costType), ticket));
                return;
            }

            replies.Add(Pay(gamer, costType, price, new List<Item>(), ticket));
            RestockShop(gamer, shop);
            shop.DailyRefreshTimes++;

            Message msg = new Message(GameLogType.ShopRefresh, ticket);
            msg.AddInt(shop.ShopID);
            msg.AddObj(shop.SaleList);
            msg.AddDateTime(shop.NextRefreshTime);
            msg.AddDateTime(shop.ExpireTime);
            replies.Add(msg);
        }

        /// <summary>
        /// BuyItem(shopID, index): a good still in stock, for its price in its currency. DepositPay (the price),
        /// DepositGain (the bag's slots the good went to, with their new numbers), then ShopBuyItem as
        /// ShopDispatcher.BuyItem reads it: Int[0] the shop, Int[1] the good's index, Obj[0] the item given.
        /// </summary>
        static void BuyShopItem(Gamer gamer, int shopID, int index, int ticket, List<Message> replies)
        {
            Shop shop = gamer.ExtraData.ShopList.Find(s => s.ShopID == shopID);
            if (shop == null)
            {
                replies.Add(Fail(GameExceptionType.ShopNotFound, ticket));
                return;
            }
            ShopSale sale = shop.SaleList.Find(s => s.Index == index && !s.HasBought);
            if (sale == null)
            {
                replies.Add(Fail(GameExceptionType.ShopItemNotFound, ticket));
                return;
            }
            if (gamer.ValueList.Get(sale.CostType) < sale.CostValue)
            {
                replies.Add(Fail(ShopNotEnough(sale.CostType), ticket));
                return;
            }

            replies.Add(Pay(gamer, sale.CostType, sale.CostValue, new List<Item>(), ticket));
            sale.Stack--;
            Item item = new Item { ItemID = sale.ItemID, Number = sale.Number };
            List<Item> changed = new List<Item>();
            gamer.ItemData.ItemList.AddItem(item.Clone(), changed);

            replies.Add(Deposit(GameLogType.DepositGain, GameValueType.None, 0, changed, ticket));
            Message msg = new Message(GameLogType.ShopBuyItem, ticket);
            msg.AddInt(shop.ShopID);
            msg.AddInt(sale.Index);
            msg.AddObj(item);
            replies.Add(msg);
        }

        /// <summary>
        /// New goods from the shop's table row: for each RefreshIndex of its SaleList, one ShopItem drawn by Chance.
        /// A good is sold once, the black market's (shop 3) as many times as Calculation.GetBlackMarketStackNumber
        /// gives for the gamer's VIP level. The next free refresh is RefreshInterval minutes on (never when the shop
        /// does not refresh); a shop with a Duration closes that many minutes on.
        /// </summary>
        static void RestockShop(Gamer gamer, Shop shop)
        {
            ShopSource source = shop.Data;
            int stack = shop.ShopID == 3 ? Calculation.Instance().GetBlackMarketStackNumber(gamer.VIPData.Level) : 1;
            shop.SaleList = new List<ShopSale>();
            foreach (IGrouping<int, ShopItem> slot in source.SaleList.GroupBy(i => i.RefreshIndex))
            {
                ShopItem good = Pick(slot.ToList());
                shop.SaleList.Add(new ShopSale
                {
                    Index = shop.SaleList.Count,
                    ItemID = good.ItemID,
                    CostType = good.CostType,
                    CostValue = good.CostValue,
                    Number = good.Number,
                    Stack = stack
                });
            }
            shop.NextRefreshTime = source.EnableRefresh ? DateTime.Now.AddMinutes(source.RefreshInterval) : DateTime.MaxValue;
            shop.ExpireTime = source.Duration > 0 ? DateTime.Now.AddMinutes(source.Duration) : DateTime.MaxValue;
        }

        /// <summary>
        /// BuyEnergy: GlobalVar.BuyRestoreEnergy for Calculation.GetDailyBuyEnergyCost gems, within
        /// GetDailyBuyEnergyTimes a day. DepositPay, GamerChangeEnergy (Int[0] the energy, Int[1] the gain) and
        /// GamerBuyEnergy (Int[0] today's count), as GamerDispatcher reads them.
        /// </summary>
        static void BuyEnergy(Gamer gamer, int ticket, List<Message> replies)
        {
            int times = gamer.PvEData.DailyBuyEnergyTimes;
            if (times >= Calculation.Instance().GetDailyBuyEnergyTimes(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.GamerEnergyBuyTimesIsMax, ticket));
                return;
            }
            int cost = Calculation.Instance().GetDailyBuyEnergyCost(times);
            if (gamer.ValueList.Get(GameValueType.RMB) < cost)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }

            replies.Add(PayRMB(gamer, cost, ticket));
            gamer.PvEData.Energy += GlobalVar.BuyRestoreEnergy;
            gamer.PvEData.DailyBuyEnergyTimes = times + 1;

            Message energy = new Message(GameLogType.GamerChangeEnergy, ticket);
            energy.AddInt(gamer.PvEData.Energy);
            energy.AddInt(GlobalVar.BuyRestoreEnergy);
            replies.Add(energy);
            Message msg = new Message(GameLogType.GamerBuyEnergy, ticket);
            msg.AddInt(gamer.PvEData.DailyBuyEnergyTimes);
            replies.Add(msg);
        }

        /// <summary>
        /// BuyMoney: Calculation.GetDailyBuyMoneyValue money for GetDailyBuyMoneyCost gems, within
        /// GetDailyBuyMoneyTimes a day. DepositPay, DepositGain (the money; GamerDispatcher.BuyMoney itself credits
        /// nothing) and GamerBuyMoney (Int[0] today's count, Int[1] the gain, Int[2] the money now).
        /// </summary>
        static void BuyMoney(Gamer gamer, int ticket, List<Message> replies)
        {
            int times = gamer.ExtraData.DailyBuyMoneyTimes;
            if (times >= Calculation.Instance().GetDailyBuyMoneyTimes(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.GamerMoneyBuyTimesIsMax, ticket));
                return;
            }
            int cost = Calculation.Instance().GetDailyBuyMoneyCost(times);
            if (gamer.ValueList.Get(GameValueType.RMB) < cost)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }

            int gain = Calculation.Instance().GetDailyBuyMoneyValue(gamer.CoreData.Level, times);
            replies.Add(PayRMB(gamer, cost, ticket));
            gamer.ValueList.Change(GameValueType.Money, gain);
            gamer.ExtraData.DailyBuyMoneyTimes = times + 1;

            replies.Add(Deposit(GameLogType.DepositGain, GameValueType.Money, gain, new List<Item>(), ticket));
            Progress(gamer, ObjectiveTriggerType.BuyMoney, 0, ticket, replies);
            Message msg = new Message(GameLogType.GamerBuyMoney, ticket);
            msg.AddInt(gamer.ExtraData.DailyBuyMoneyTimes);
            msg.AddInt(gain);
            msg.AddInt(gamer.ValueList.Get(GameValueType.Money));
            replies.Add(msg);
        }

        /// <summary>
        /// ChargeRMB(rmbIndex, pay token, channel, uid): the order of one of Calculation's charges (GetRMB gems for
        /// GetPayAmount yuan; index 0 the month card), as SDKDispatcher.CreatePayment reads it: Str[0] the order,
        /// Str[1] the pay token, Str[2] the pay info, Int[0] the charge's index, Int[1] the amount type (read, not
        /// used: 0). The game hands it to the pay SDK; only the pay service's paid answer would credit it.
        /// </summary>
        static void ChargeRMB(Gamer gamer, RequestData request, int ticket, List<Message> replies)
        {
            int rmbIndex = Convert.ToInt32(request.VarTable.Get(1));
            if (Calculation.Instance().GetRMB(rmbIndex) <= 0)
            {
                replies.Add(Fail(GameExceptionType.PaymentInvalidRMBIndex, ticket));
                return;
            }
            string order = Guid.NewGuid().ToString("N");
            Console.WriteLine("GameServer: order " + order + " of " + gamer.Username + ": charge " + rmbIndex + ", "
                + Calculation.Instance().GetPayAmount(rmbIndex) + " yuan, left to the pay service");

            Message msg = new Message(GameLogType.PaymentCreated, ticket);
            msg.AddString(order);
            msg.AddString(request.VarTable.Get(2));
            msg.AddString(gamer.GamerID.ToString());
            msg.AddInt(rmbIndex);
            msg.AddInt(0);
            replies.Add(msg);
        }

        static GameExceptionType ShopNotEnough(GameValueType type)
        {
            switch (type)
            {
                case GameValueType.Money:
                    return GameExceptionType.GamerMoneyNotEnough;
                case GameValueType.RMB:
                    return GameExceptionType.GamerRMBNotEnough;
                default:
                    return GameExceptionType.GamerGameValueNotEnough;
            }
        }
    }
}
