/*
 * Tests the bag through taps on its list, its sell and use pop-up and the gallery's forge pop-up,
 * then checks the server's gamer and LocalCache after each job. OpenBag creates the gamer in World
 * with the given items before entering the main city, so the client loads them, and returns the
 * session for the test to dispose. Money, item counts and hero slots are compared on both sides to
 * show that each reply reached the client.
 */
using System;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bag's jobs by taps from the main city (UIVillage.onItemClick), through the bag's list, its sell/use pop-up
    /// and the gallery's forge pop-up, against the server stand-in. The gamer is made on the server before Enter with
    /// the items given (a new gamer holds none).
    /// </summary>
    public class BagTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string LIST = ANCHOR + "equipList(Clone)/";
        const string PANEL = ANCHOR + "UIEquipListPanel(Clone)";
        const string SELL = ANCHOR + "PopEquipSellPanel(Clone)";
        const string MERGE = ANCHOR + "PopEquipMergePanel(Clone)";

        /// <summary>The start with a gamer holding these items (id, number, id, number …), Enter, then the bag.</summary>
        static Playing OpenBag(params int[] items)
        {
            Playing game = new Playing();
            Gamer gamer = GameServer.World.CreateGamer(game.User, CYMEZO.Game.GamerHelper.RandomName());
            // Reads the items as id and count pairs, two at a time; an odd-length list would read
            // past its end.
            for (int i = 0; i < items.Length; i += 2)
            {
                gamer.ItemData.ItemList.AddItem(new Item(items[i], items[i + 1]));
            }
            game.EnterMainCity();
            game.Type(ANCHOR + "FarmMenuControl/villagePanel onItemClick");
            // Waits for the first row, so the gamer must be given at least one item.
            Playing.Until(() => GameObject.Find(LIST + "cell0") != null);
            return game;
        }

        static string Label(string path)
        {
            // The object must exist: Find returns null for a missing path.
            return GameObject.Find(path).GetComponent<UILabel>().text;
        }

        static int Money()
        {
            // The money held in the client cache.
            return GameValueHelper.Get(LocalCache.Gamer.ValueList, GameValueType.Money);
        }

        [Fact]
        public void TheBagListsTheGamersItemsNewestFirstWithTheirCounts()
        {
            using (Playing game = OpenBag(2001, 12, 1001, 1))
            {
                // The item given last is listed first, so item 1001 (x1) is cell0 and item 2001
                // (x12) cell1.
                Assert.Equal("x1", Label(LIST + "cell0/quantityInfo"));
                Assert.Equal("x12", Label(LIST + "cell1/quantityInfo"));
                Assert.Equal("铁矿", Label(LIST + "cell1/nameInfo"));

                // The consumables' tab: the ore alone.
                game.Type(PANEL + " onMenuClick 4");
                // The tab holds a single item, so the second row disappears.
                Playing.Until(() => GameObject.Find(LIST + "cell1") == null);
                Assert.Equal("x12", Label(LIST + "cell0/quantityInfo"));
            }
        }

        [Fact]
        public void SellingTakesTheChosenCountForHalfItsPriceAndThePlusStopsAtTheCount()
        {
            using (Playing game = OpenBag(2001, 3))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = Money();
                game.Type(LIST + "cell0 onClick");
                Playing.Until(() => GameObject.Find(SELL) != null);
                // Switches the pop-up to selling before the count is set.
                game.Type(SELL + " onSellClick");
                // One more than the bag holds: the count stays at 3.
                for (int i = 0; i < 4; i++)
                {
                    // Four presses against three held: the count stops at 3.
                    game.Type(SELL + " onPlusClick");
                }
                Assert.Equal("3/3", Label(SELL + "/labelSellNum"));
                game.Type(SELL + " onConfirmSellClick");

                // The price of three, as the client's calculation gives it.
                int price = Calculation.Instance().GetItemSellPrice(SourceCache<ItemSource>.GetSource(2001), 3);
                Playing.Until(() => Money() == money + price);
                // Selling every unit removes the item on the server as well as in the cache.
                Assert.Empty(gamer.ItemData.ItemList);
                Assert.Empty(LocalCache.Gamer.ItemList);
                // The main city's silver label is refreshed with the new sum.
                Assert.Equal((money + price).ToString(), Label(ANCHOR + "FarmMenuControl/villagePanel/labelSilver"));
                Playing.Until(() => GameObject.Find(LIST + "cell0") == null);
            }
        }

        [Fact]
        public void UsingTheGiftBoxGivesItsMoneyAndDropsAndTheCouponHeroSlots()
        {
            using (Playing game = OpenBag(4003, 2, 562, 1))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = Money();
                int slots = LocalCache.Gamer.MaxHeroSlotNumber;

                // The list: the coupon (newest), then the box.
                game.Type(LIST + "cell1 onClick");
                Playing.Until(() => GameObject.Find(SELL) != null);
                game.Type(SELL + " onUseClick");
                game.Type(SELL + " onPlusClick");
                game.Type(SELL + " onConfirmUseClick");
                // Using one gives 500 money, leaving one of the two in the cache.
                Playing.Until(() => Money() == money + 500);
                Assert.Equal(1, LocalCache.Gamer.ItemList.Count(4003));
                Assert.Equal(3, LocalCache.Gamer.ItemList.Count(2001));
                Assert.Equal(1, LocalCache.Gamer.ItemList.Count(1002));
                // Slot keys, ids and counts must match between server and cache, in the same
                // order.
                Assert.Equal(gamer.ItemData.ItemList.Select(i => i.SlotKey + ":" + i.ItemID + "x" + i.Number),
                    LocalCache.Gamer.ItemList.Select(i => i.SlotKey + ":" + i.ItemID + "x" + i.Number));

                // Waits for the pop-up to close and the items added by the use to fill four rows.
                Playing.Until(() => GameObject.Find(SELL) == null && GameObject.Find(LIST + "cell3") != null);
                // Now: the armour, the ore, the coupon, the box.
                game.Type(LIST + "cell2 onClick");
                Playing.Until(() => GameObject.Find(SELL) != null);
                game.Type(SELL + " onUseClick");
                game.Type(SELL + " onPlusClick");
                game.Type(SELL + " onConfirmUseClick");
                // Using item 562 raises the hero slots by 5 on both sides.
                Playing.Until(() => LocalCache.Gamer.MaxHeroSlotNumber == slots + 5);
                Assert.Equal(slots + 5, gamer.PvEData.MaxHeroSlotNumber);
                // The used item is gone from the server's bag.
                Assert.Equal(0, gamer.ItemData.ItemList.Count(562));
            }
        }

        [Fact]
        public void ForgingFromTheGalleryTakesTheRecipeAndItsCostAndWithoutTheMaterialsOnlyTellsSo()
        {
            using (Playing game = OpenBag(2001, 3))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = Money();
                // Item 1001's source data, for its name and forge cost.
                ItemSource sword = SourceCache<ItemSource>.GetSource(1001);
                game.Type(PANEL + " onGalleryClick");
                // The gallery: every equipment up to ten levels above the gamer's, by id.
                game.Type(LIST + "cell0 onClick");
                Playing.Until(() => GameObject.Find(MERGE) != null);
                Assert.Equal(sword.Name, Label(MERGE + "/labelEquipName"));
                game.Type(MERGE + " onMergeClick");

                Playing.Until(() => LocalCache.Gamer.ItemList.Count(1001) == 1);
                Assert.Equal(1, gamer.ItemData.ItemList.Count(1001));
                // The forge took two of the three of item 2001.
                Assert.Equal(3 - 2, gamer.ItemData.ItemList.Count(2001));
                Assert.Equal(1, LocalCache.Gamer.ItemList.Count(2001));
                // Money falls by the item's ForgeCost, on both sides.
                Assert.Equal(money - sword.ForgeCost, Money());
                Assert.Equal(money - sword.ForgeCost, gamer.ValueList.Get(GameValueType.Money));
                // The pop-up shows the sword now held.
                Playing.Until(() => Label(MERGE + "/labelEquipNum") == "1");

                // One ore left of the two: a tip, and nothing is sent.
                game.Type(MERGE + " onMergeClick");
                // With one of item 2001 left, the forge stops at a tip.
                Playing.Until(() => GameObject.Find(ANCHOR + "messageTips(Clone)") != null);
                Assert.Equal(model.TxtConstants.TXT_ITEMFOOD_NOT_ENOUGH, GameObject.Find(ANCHOR + "messageTips(Clone)").GetComponent<MessageTip>().label.text);
                // Nothing is awaited, so no request was sent.
                Assert.False(WaitingManager.getInstance().isWaiting());
                Assert.Equal(1, gamer.ItemData.ItemList.Count(1001));
                // The held item and money are unchanged.
                Assert.Equal(money - sword.ForgeCost, gamer.ValueList.Get(GameValueType.Money));
            }
        }
        [Fact]
        public void EquippingFromAHerosInfoPutsTheItemOnTheHeroAndAnItemAboveTheGamersLevelHasNoEquipButton()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = GameServer.World.CreateGamer(game.User, CYMEZO.Game.GamerHelper.RandomName());
                gamer.ItemData.ItemList.AddItem(new Item(1001, 1));
                // Item 1003 needs a higher level than a new gamer's.
                gamer.ItemData.ItemList.AddItem(new Item(1003, 1));
                game.EnterMainCity();
                game.Type(ANCHOR + "FarmMenuControl/villagePanel onHeroClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "heroList(Clone)/cell0") != null);
                // The list puts the fighting hero first (the exp hero wears nothing).
                game.Type(ANCHOR + "heroList(Clone)/cell0 onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroInfoPanel(Clone)") != null);
                // The single hero of type Hero, the one the list shows first.
                Hero hero = gamer.PvEData.HeroList.Single(h => h.Data.Type == HeroType.Hero);
                // Attack and shown power before equipping, for comparison.
                int attack = hero.GetAttributeValue(AttributeType.PhysicalAttack);
                string power = Label(ANCHOR + "UIHeroInfoPanel(Clone)/labelHeroPower");

                // Slot 1, the head: the helmet asks for level 10, so the pop-up offers no equip button.
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onEquipItemClick 1");
                Playing.Until(() => GameObject.Find(MERGE) != null);
                PopEquipMergeMenu menu = GameObject.Find(MERGE).GetComponent<PopEquipMergeMenu>();
                // Above the gamer's level the equip button is hidden and only confirm shows.
                Assert.False(utils.NGUItools.isGameObjectShow(menu.buttonEquip));
                Assert.True(utils.NGUItools.isGameObjectShow(menu.buttonConfirm));
                game.Type(MERGE + " onCloseClick");
                Playing.Until(() => GameObject.Find(MERGE) == null);

                // Slot 0, the weapon: the sword.
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onEquipItemClick 0");
                // Waits for the pop-up to be open again after the earlier close.
                Playing.Until(() => GameObject.Find(MERGE) != null && GameObject.Find(MERGE).GetComponent<PopEquipMergeMenu>().isOpenedUI());
                game.Type(MERGE + " onEquipClick");
                Playing.Until(() => LocalCache.Gamer.GetHero(hero.UniqueID).Hero.EquipList.Count == 1);
                Assert.Equal(1001, hero.EquipList.Single().ItemID);
                // Item 1001 adds 20 physical attack, on the server and in the cache.
                Assert.Equal(attack + 20, hero.GetAttributeValue(AttributeType.PhysicalAttack));
                Assert.Equal(attack + 20, LocalCache.Gamer.GetHero(hero.UniqueID).Hero.GetAttributeValue(AttributeType.PhysicalAttack));
                Assert.Equal(0, gamer.ItemData.ItemList.Count(1001));
                // The item leaves the cache's bag; item 1003 stays there.
                Playing.Until(() => LocalCache.Gamer.ItemList.Count(1001) == 0);
                Assert.Equal(1, LocalCache.Gamer.ItemList.Count(1003));
                // The hero's screen shows its new power.
                Playing.Until(() => Label(ANCHOR + "UIHeroInfoPanel(Clone)/labelHeroPower") == Calculation.Instance().CalculateHeroPower(hero).ToString());
                // The shown power has changed from before.
                Assert.NotEqual(power, Label(ANCHOR + "UIHeroInfoPanel(Clone)/labelHeroPower"));
            }
        }
    }
}
