/*
 * Plays the main city's shop, charge and resource-buy screens through Playing, whose Type lines
 * name an object path, a handler and sometimes an argument, and checks each outcome in both
 * LocalCache.Gamer on the client and the gamer in the server's World. Each test opens its own
 * Playing in a using block and enters the main city first. Tests that need money or gems create
 * the gamer with World.CreateGamer and change its values before entering, so the login finds them
 * already set. The helpers at the end look screens up by their scene paths and read the money and
 * message-box text that the Playing.Until waits poll.
 */
using System.Collections.Generic;
using System.Linq;
using COTK.Game;
using CYMEZO.Game;
using DrasaNia.Framework;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shops, energy and money from the main city, by the typed lines of the README's console table, against the
    /// server stand-in: the shop screen lists the gamer's goods, a good is bought for its price once until the shop is
    /// refreshed, and energy and money are bought with gems within the day's count.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Path prefix of the pop-ups, which appear under it as "(Clone)" objects; the trailing
        /// slash lets a screen's name be appended directly.
        /// </summary>
        const string Anchor = "UIRoot/UICamera/Anchor center/";
        /// <summary>
        /// The main city's panel that holds the shop, energy, money and gem buttons and the labels
        /// checked after each buy.
        /// </summary>
        const string VillagePanel = Anchor + "FarmMenuControl/villagePanel";

        [Fact]
        public void AGoodBoughtInTheShopCostsItsPriceGoesToTheBagAndIsSoldOut()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Shop shop = OpenShop(game);
                ShopSale sale = shop.SaleList[0];
                int money = Money();

                Buy(game, sale.Index);
                // Waits for both effects because they may land in different frames; for example,
                // 1000 money and a CostValue of 100 waits for 900 and the item in the bag.
                Playing.Until(() => Money() == money - sale.CostValue && LocalCache.Gamer.ItemList.Any(i => i.ItemID == sale.ItemID));

                Gamer made = World.FindGamer(game.User);
                // The server's gamer must hold the same money as the client.
                Assert.Equal(Money(), made.ValueList.Get(GameValueType.Money));
                // Sums every bag entry of that ItemID, so the check still holds if the item sits
                // in more than one entry.
                Assert.Equal(sale.Number, made.ItemData.ItemList.Where(i => i.ItemID == sale.ItemID).Sum(i => i.Number));
                Assert.True(LocalCache.Gamer.ShopList.Single(s => s.ShopID == 1).SaleList[0].HasBought);
                // The shop menu's own label is checked at once, while the village label below is
                // polled until it catches up.
                Assert.Equal(Money().ToString(), Menu().LabelMoney.text);
                Playing.Until(() => Village().labelSilver.text == Money().ToString());
                // The sold-out row takes no more taps.
                Assert.False(Row(sale.Index).collider.enabled);

                // Opened again before refreshConfig's next "shop1" time, the shop is the one cached: no query is sent.
                game.Type(Anchor + "PopShopMenu(Clone) onCloseClick");
                // Waits until the closed menu is gone, so that OpenShop does not find the closing
                // one.
                Playing.Until(() => GameObject.Find(Anchor + "PopShopMenu(Clone)") == null);
                // Same compares references: the Shop object from the first opening is what
                // LocalCache still returns.
                Assert.Same(shop, OpenShop(game));
                Assert.False(Row(sale.Index).collider.enabled);
            }
        }

        [Fact]
        public void AGoodBoughtOnceIsRefusedByTheServerAgain()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                ShopSale sale = OpenShop(game).SaleList[0];
                Buy(game, sale.Index);
                // Waits for the first buy to be marked on the client before the second attempt, so
                // the two buys cannot overlap.
                Playing.Until(() => LocalCache.Gamer.ShopList.Single(s => s.ShopID == 1).SaleList[0].HasBought);
                int money = Money();

                // The sold-out row's collider is off; its message sent all the same reaches the server, which refuses it.
                Buy(game, sale.Index);
                // Contains rather than equality, because the box text may hold more than the
                // localized exception string.
                Playing.Until(() => MessageBox().Contains(LanguageCache.Get("Exception_ShopItemNotFound")));
                // The refused buy must leave money unchanged on the server and the client.
                Assert.Equal(money, World.FindGamer(game.User).ValueList.Get(GameValueType.Money));
                Assert.Equal(money, Money());
            }
        }

        [Fact]
        public void ARefreshCostsTodaysPriceAndRestocksTheShop()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Shop shop = OpenShop(game);
                // Index 0 is also the row that Row(0) checks after the refresh.
                Buy(game, 0);
                // Polls the same Shop object that the refresh later updates, so the assertions
                // below read the client's copy in place.
                Playing.Until(() => shop.SaleList[0].HasBought);
                int money = Money();
                // Read before the refresh because the price depends on DailyRefreshTimes. At a
                // count of 0 it is the first entry of the shop's refresh list, and after the
                // refresh the count is 1.
                int price = Calculation.Instance().GetShopRefreshPrice(shop);

                game.Type(Anchor + "PopShopMenu(Clone) onRefreshClick");
                // The refresh tap opens the cost pop-up, and its Use button sends the refresh.
                game.Type(Anchor + "PopMainResourceBuy(Clone) onUseClick");
                Playing.Until(() => shop.DailyRefreshTimes == 1);

                Assert.Equal(money - price, Money());
                // A refresh clears every HasBought flag, not only that of the good just bought.
                Assert.All(shop.SaleList, s => Assert.False(s.HasBought));
                Shop kept = World.FindGamer(game.User).ExtraData.ShopList.Single(s => s.ShopID == 1);
                Assert.Equal(1, kept.DailyRefreshTimes);
                // The restocked goods on the client match the server's, item by item and in order.
                Assert.Equal(kept.SaleList.Select(s => s.ItemID), shop.SaleList.Select(s => s.ItemID));
                Assert.True(Row(0).collider.enabled);
            }
        }

        [Fact]
        public void AGoodDearerThanTheGamersMoneyIsRefusedByThePromptWhichOffersToBuyMoney()
        {
            using (Playing game = new Playing())
            {
                // Created before entering so the login reaches this gamer with 500 money, less
                // than the first good's price as the test expects.
                Gamer made = World.CreateGamer(game.User, "Buyer");
                made.ValueList.Change(GameValueType.Money, 500, true);
                game.EnterMainCity();
                ShopSale sale = OpenShop(game).SaleList[0];

                Buy(game, sale.Index);
                // The prompt's text is the localized "Money" followed by the not-enough constant.
                Playing.Until(() => MessageBox() == LanguageCache.Get("Money") + model.TxtConstants.TXT_NOT_ENGOUGH_RESOURCE);
                // Runs 30 frames, about a second at 0.033 s each, so any late reply would arrive
                // before the checks that nothing changed.
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Assert.False(sale.HasBought);
                Assert.Equal(500, made.ValueList.Get(GameValueType.Money));
                // No item reached the server's bag.
                Assert.Empty(made.ItemData.ItemList);

                // The box's center button leads to the money-buy pop-up.
                game.Type(Anchor + "UIGeneralMsgBox(Clone) onCenterButtonClick");
                Playing.Until(() => GameObject.Find(Anchor + "PopMainBuyMoney(Clone)") != null);
            }
        }

        [Fact]
        public void EnergyIsBoughtWithGemsOnceADayAtVIPZero()
        {
            using (Playing game = new Playing())
            {
                Gamer made = World.CreateGamer(game.User, "Buyer");
                // Gives the gamer 100 gems before login, enough for one energy buy.
                made.ValueList.Change(GameValueType.RMB, 100);
                game.EnterMainCity();
                int energy = LocalCache.Gamer.Energy;
                int cost = Calculation.Instance().GetDailyBuyEnergyCost(0);

                game.Type(VillagePanel + " onEnergyPlus");
                game.Type(Anchor + "PopMainBuyEnergy(Clone) onUseClick");
                // The client's daily count reaching 1 marks the server's answer as applied.
                Playing.Until(() => LocalCache.Gamer.DailyBuyEnergyTimes == 1);

                // For example, 60 energy and a BuyRestoreEnergy of 120 gives 180.
                Assert.Equal(energy + GlobalVar.BuyRestoreEnergy, LocalCache.Gamer.Energy);
                Assert.Equal(100 - cost, LocalCache.Gamer.RMB);
                // Energy and gems agree between the server and the client.
                Assert.Equal(made.PvEData.Energy, LocalCache.Gamer.Energy);
                Assert.Equal(100 - cost, made.ValueList.Get(GameValueType.RMB));
                // Contains, because the energy label may show more than the energy number.
                Playing.Until(() => Village().labelPhysicalPower.text.Contains(LocalCache.Gamer.Energy.ToString()) && Village().labelGem.text == LocalCache.Gamer.RMB.ToString());

                // The day's one buy is used: the game refuses the next before sending it.
                game.Type(VillagePanel + " onEnergyPlus");
                game.Type(Anchor + "PopMainBuyEnergy(Clone) onUseClick");
                // The refusal comes from the client, so the server's count and gems below stay as
                // after the first buy.
                Playing.Until(() => MessageBox() == LanguageCache.Get("TXT_FULLTIMES"));
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                // Still one buy on the server after the extra frames.
                Assert.Equal(1, made.PvEData.DailyBuyEnergyTimes);
                Assert.Equal(100 - cost, made.ValueList.Get(GameValueType.RMB));
            }
        }

        [Fact]
        public void MoneyIsBoughtWithGemsForTheDaysGain()
        {
            using (Playing game = new Playing())
            {
                Gamer made = World.CreateGamer(game.User, "Buyer");
                made.ValueList.Change(GameValueType.RMB, 100);
                game.EnterMainCity();
                int money = Money();
                int cost = Calculation.Instance().GetDailyBuyMoneyCost(0);
                // The gain depends on the gamer's level, read after login.
                int gain = Calculation.Instance().GetDailyBuyMoneyValue(LocalCache.Gamer.Level, 0);

                game.Type(VillagePanel + " onBuyMoneyClick");
                game.Type(Anchor + "PopMainBuyMoney(Clone) onUseClick");
                Playing.Until(() => LocalCache.Gamer.DailyBuyMoneyTimes == 1);

                // For example, 1000 money and a gain of 2000 gives 3000 on the client, and the
                // same on the server below.
                Assert.Equal(money + gain, Money());
                Assert.Equal(100 - cost, LocalCache.Gamer.RMB);
                Assert.Equal(money + gain, made.ValueList.Get(GameValueType.Money));
                // The village's money and gem labels follow once the values change.
                Playing.Until(() => Village().labelSilver.text == Money().ToString() && Village().labelGem.text == LocalCache.Gamer.RMB.ToString());
            }
        }

        [Fact]
        public void AChargeFromTheGemButtonIsOrderedAndLeftUnpaid()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VillagePanel + " onBuyGemClick");
                // Waits for the charge menu before typing at it, since Type addresses it by path.
                Playing.Until(() => GameObject.Find(Anchor + "PopShopChargeMenu(Clone)") != null);
                game.Type(Anchor + "PopShopChargeMenu(Clone) onGoToChargeClick");
                // The charges of the table, the month card first, each titled with its gems.
                Playing.Until(() => Charges().Count == 9);
                Assert.Equal(model.TxtConstants.TXT_MONTHVIPTITLE, ChargeTitle(0));
                // Row 3's title is its gem amount followed by the gem text.
                Assert.Equal(Calculation.Instance().GetRMB(3) + model.TxtConstants.TXT_GEM, ChargeTitle(3));

                // The order is made and handed to the pay SDK, which answers unpaid: the waiting ends, no gems come.
                game.Type(Anchor + "PopShopChargeMenu(Clone) onItemClick 3");
                // Both conditions: the waiting screen has closed, and the recorded pay amount is
                // row 3's, which shows the order was made for that row.
                Playing.Until(() => !WaitingManager.getInstance().isWaiting() && VarHolder.UserPayAmount == Calculation.Instance().GetPayAmount(3));
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Gamer made = World.FindGamer(game.User);
                // No gems and no charged total on the server, with the client and its label
                // matching.
                Assert.Equal(0, made.ValueList.Get(GameValueType.RMB));
                Assert.Equal(0, made.VIPData.ChargedRMB);
                Assert.Equal(0, LocalCache.Gamer.RMB);
                Assert.Equal("0", Village().labelGem.text);
                // The charge menu stays open after the unpaid order.
                Assert.NotNull(GameObject.Find(Anchor + "PopShopChargeMenu(Clone)"));
            }
        }

        [Fact]
        public void TheFirstChargeRewardAndTheMonthCardAreRefusedWhileNothingWasPaid()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VillagePanel + " onBuyGemClick");
                // Also waits for the first-charge icon to get its children, so the page is filled
                // before its button is read.
                Playing.Until(() => GameObject.Find(Anchor + "PopShopChargeMenu(Clone)") != null && ChargeMenu().chargeFirstIcon.transform.childCount > 0);

                // The first charge's page: its reward is not the gamer's, so the claim button is hidden and its tap sends nothing.
                Assert.Equal(30001f, ChargeMenu().btnGetReward.transform.localPosition.z);
                game.Type(Anchor + "PopShopChargeMenu(Clone) onGetRewardClick");
                // No waiting screen started, so the tap sent nothing.
                Assert.False(WaitingManager.getInstance().isWaiting());

                // The month card is a charge like the others: ordered, left unpaid, no month card.
                game.Type(Anchor + "PopShopChargeMenu(Clone) onGoToChargeClick");
                // The list is filled before row 0, the month card, is tapped.
                Playing.Until(() => Charges().Count == 9);
                game.Type(Anchor + "PopShopChargeMenu(Clone) onItemClick 0");
                Playing.Until(() => !WaitingManager.getInstance().isWaiting() && VarHolder.UserPayAmount == Calculation.Instance().GetPayAmount(0));
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Gamer made = World.FindGamer(game.User);
                Assert.False(made.VIPData.IsMonthVIP);
                Assert.False(LocalCache.Gamer.VIPData.IsMonthVIP);
                // The first-charge reward row is the ChargeRMB reward with CompareValue 0; Single
                // throws if the table has none or several.
                RewardSource first = SourceCache<RewardSource>.GetSourceList().Single(r => r.Type == RewardType.ChargeRMB && r.CompareValue == 0);
                Assert.DoesNotContain(made.ActivityData.RewardHistoryList, h => h.RewardID == first.RewardID);
                Assert.Equal(0, made.ValueList.Get(GameValueType.RMB));
                // The month card's row still takes taps.
                Assert.True(Charges()[0].collider.enabled);
            }
        }

        [Fact]
        public void ARefreshWithTooFewGemsIsRefusedByThePromptWhichOpensTheCharge()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                OpenShop(game);
                // Tab 1 makes the client ask for shop 2, which appears in LocalCache when the
                // answer arrives.
                game.Type(Anchor + "PopShopMenu(Clone) onTabClick 1");
                Playing.Until(() => LocalCache.Gamer.ShopList.Any(s => s.ShopID == 2));
                Shop shop = LocalCache.Gamer.ShopList.Single(s => s.ShopID == 2);

                // The mystery shop's refresh costs gems: the cost's pop-up, then its own check of the gamer's gems.
                game.Type(Anchor + "PopShopMenu(Clone) onRefreshClick");
                Playing.Until(() => GameObject.Find(Anchor + "PopMainResourceBuy(Clone)") != null);
                // The pop-up's cost label shows the price the calculation gives for this shop at
                // its current refresh count.
                Assert.Equal(Calculation.Instance().GetShopRefreshPrice(shop).ToString(), GameObject.Find(Anchor + "PopMainResourceBuy(Clone)").GetComponent<PopArenaBuyTimes>().LabelCost.text);
                game.Type(Anchor + "PopMainResourceBuy(Clone) onUseClick");
                // The prompt is the localized "RMB" followed by the not-enough constant.
                Playing.Until(() => MessageBox() == LanguageCache.Get("RMB") + model.TxtConstants.TXT_NOT_ENGOUGH_RESOURCE);

                // Its yes opens the charge.
                game.Type(Anchor + "UIGeneralMsgBox(Clone) onCenterButtonClick");
                Playing.Until(() => GameObject.Find(Anchor + "PopShopChargeMenu(Clone)") != null);
                // The refused refresh is counted on neither the client nor the server.
                Assert.Equal(0, shop.DailyRefreshTimes);
                Assert.Equal(0, World.FindGamer(game.User).ExtraData.ShopList.Single(s => s.ShopID == 2).DailyRefreshTimes);
            }
        }

        /// <summary>The village's shop button; the shop opens on its first tab, the grocery (shop 1).</summary>
        static Shop OpenShop(Playing game)
        {
            game.Type(VillagePanel + " onShopClick");
            // Waits for both the shop data and the grid's first rows, since they may arrive in
            // different frames.
            Playing.Until(() => LocalCache.Gamer.ShopList.Any(s => s.ShopID == 1) && Menu().shopGrid[0].transform.childCount > 0);
            return LocalCache.Gamer.ShopList.Single(s => s.ShopID == 1);
        }

        /// <summary>A good's row, then the buy screen's confirm (a chest buys at the tap).</summary>
        static void Buy(Playing game, int index)
        {
            game.Type(Anchor + "PopShopMenu(Clone) onItemClick " + index);
            // The buy screen opens only for goods that need a confirm; when it is absent, the tap
            // itself bought.
            if (GameObject.Find(Anchor + "PopShopBuyMenu(Clone)") != null)
            {
                game.Type(Anchor + "PopShopBuyMenu(Clone) onConfirmClick");
            }
        }

        static PopShopMenu Menu()
        {
            // Find returns null once the menu is closed, so the call then throws.
            return GameObject.Find(Anchor + "PopShopMenu(Clone)").GetComponent<PopShopMenu>();
        }

        static PopShopChargeMenu ChargeMenu()
        {
            return GameObject.Find(Anchor + "PopShopChargeMenu(Clone)").GetComponent<PopShopChargeMenu>();
        }

        /// <summary>The charge list's rows, in their order.</summary>
        static List<GameObject> Charges()
        {
            // Includes inactive rows so that the count covers the whole list.
            return ChargeMenu().shopGrid[PopShopChargeManager.TABLIST_DIAMOND].GetComponentsInChildren<UIButtonMessageWithArg>(true)
                .Select(b => b.gameObject).ToList();
        }

        static string ChargeTitle(int index)
        {
            // The row whose button argument is the index; Single throws on no match or on
            // duplicates, and its first referenced object carries the title label.
            return Charges().Single(r => r.GetComponent<UIButtonMessageWithArg>().args == index.ToString())
                .GetComponent<UIRefrence>().objs[0].GetComponent<UILabel>().text;
        }

        static GameObject Row(int index)
        {
            // The first row whose argument matches, inactive rows included; First throws when no
            // row has that argument.
            return Menu().shopGrid[0].GetComponentsInChildren<UIButtonMessageWithArg>(true)
                .First(b => b.args == index.ToString()).gameObject;
        }

        static UIVillage Village()
        {
            return GameObject.Find(VillagePanel).GetComponent<UIVillage>();
        }

        static int Money()
        {
            // The client's money, which the tests compare against the server's.
            return LocalCache.Gamer.ValueList.Get(GameValueType.Money);
        }

        /// <summary>The text of the message box open last, or empty.</summary>
        static string MessageBox()
        {
            GameObject box = GameObject.Find(Anchor + "UIGeneralMsgBox(Clone)");
            // Empty when no box is open, so an Until on an exact text keeps polling.
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : string.Empty;
        }
    }
}
