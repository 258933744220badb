/*
 * Checks that server pushes update the signed-in LocalGamer and LocalCache as the client's
 * dispatchers apply them, with each push sent through Harness.Send as one loopback frame. Each
 * test signs in afresh and builds Messages whose fields are added in the order the dispatcher
 * reads them. It then sends them and asserts on the cached state and, through a Recorder, on the
 * notifications raised. Because the game keeps its state in statics, some tests clear the shared
 * caches first or restore a changed global in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using CYMEZO.Game;
using DrasaNia.Framework;
using model;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dispatchers reading server replies into LocalCache, fed through the client as pushes.</summary>
    public class DispatcherTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so Rows.Items() runs before every test.
        /// </summary>
        public DispatcherTests()
        {
            Rows.Items();
        }

        /// <summary>
        /// Builds a deposit push: RMB and money as ints, then a value type and its amount, then the
        /// item list; the order must match the one the deposit dispatcher reads, or every later
        /// field shifts.
        /// </summary>
        static Message Deposit(GameLogType type, int rmb, int money, GameValueType valueType, int value, List<Item> items)
        {
            Message m = Harness.Msg(type);
            m.AddInt(rmb);
            m.AddInt(money);
            m.AddInt(valueType);
            m.AddInt(value);
            m.AddObj(items);
            return m;
        }

        [Fact]
        public void DepositGainAddsValuesAndSetsItemCountsToTheSentTotals()
        {
            LocalGamer gamer = Harness.SignedIn();
            gamer.ValueList.Change(GameValueType.RMB, 10);
            gamer.ItemList.Add(new Item { SlotKey = 0, ItemID = Rows.Potion, Number = 5 });

            using (var rec = new Recorder())
            {
                // A gain adds 30 to the 10 RMB, giving 40, but sets slot 0's potion count to the
                // sent 8 rather than 5+8; slot 4's sword is new.
                Harness.Send(Deposit(GameLogType.DepositGain, 30, 200, GameValueType.PvPToken, 7,
                    new List<Item> { new Item { SlotKey = 0, ItemID = Rows.Potion, Number = 8 }, new Item { SlotKey = 4, ItemID = Rows.Sword, Number = 1 } }));

                Assert.Equal(40, gamer.RMB);
                Assert.Equal(200, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));
                Assert.Equal(7, GameValueHelper.Get(gamer.ValueList, GameValueType.PvPToken));
                Assert.Equal(8, gamer.ItemList.GetItemBySlotKey(0).Number);
                Assert.Equal(1, gamer.ItemList.Count(Rows.Sword));
                // The RMB notification carries the sent amount, 30, not the new total of 40.
                Assert.Equal(30, rec.Args(NotifyType.GamerChangeRMB)[0]);
                // One deposit with two items raises a single list update.
                Assert.Equal(1, rec.Count(NotifyType.ItemListUpdate));
            }
        }

        [Fact]
        public void DepositPaySubtractsEveryAmountAndDropsEmptiedSlots()
        {
            LocalGamer gamer = Harness.SignedIn();
            gamer.ValueList.Change(GameValueType.RMB, 10);
            gamer.ValueList.Change(GameValueType.Money, 100);
            gamer.ItemList.Add(new Item { SlotKey = 0, ItemID = Rows.Potion, Number = 5 });
            gamer.ItemList.Add(new Item { SlotKey = 1, ItemID = Rows.Gem, Number = 2 });

            using (var rec = new Recorder())
            {
                // A pay subtracts: 10-4 leaves 6 RMB and 5-3 leaves 2 potions, while 2-2 empties
                // slot 1, which then leaves the bag.
                Harness.Send(Deposit(GameLogType.DepositPay, 4, 0, GameValueType.None, 0,
                    new List<Item> { new Item { SlotKey = 0, ItemID = Rows.Potion, Number = 3 }, new Item { SlotKey = 1, ItemID = Rows.Gem, Number = 2 } }));

                Assert.Equal(6, gamer.RMB);
                // Money is sent as 0, so the 100 stays.
                Assert.Equal(100, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));
                Assert.Equal(2, gamer.ItemList.GetItemBySlotKey(0).Number);
                Assert.False(gamer.ItemList.HasSlotKey(1));
                // A zero amount raises no change event.
                Assert.Equal(0, rec.Count(NotifyType.GamerChangeMoney));
                Assert.Equal(0, rec.Count(NotifyType.GamerChangeGameValue));
            }
        }

        [Fact]
        public void HeroAddPutsTheHeroInTheListAndItsWikiEntry()
        {
            LocalGamer gamer = Harness.SignedIn();
            var hero = new Hero { HeroID = 1002, UniqueID = Guid.NewGuid(), Level = 1 };
            Message m = Harness.Msg(GameLogType.HeroAdd);
            m.AddObj(hero);

            using (var rec = new Recorder())
            {
                Harness.Send(m);

                Assert.Equal(hero.UniqueID, gamer.HeroList.Single().Hero.UniqueID);
                // Adding a hero also records its HeroID in the wiki list with status Normal.
                Assert.Equal(WikiStatus.Normal, gamer.HeroWikiList.Single(w => w.HeroID == 1002).Status);
                Assert.Equal(hero.UniqueID, ((Hero)rec.Args(NotifyType.HeroAdd)[0]).UniqueID);
            }
        }

        [Fact]
        public void MergingEatsTheMaterialsAndEvolvingReplacesTheHero()
        {
            LocalGamer gamer = Harness.SignedIn();
            Hero main = new Hero { HeroID = 1001, UniqueID = Guid.NewGuid(), Level = 1 };
            Hero food = new Hero { HeroID = 1002, UniqueID = Guid.NewGuid() };
            Hero star = new Hero { HeroID = 1003, UniqueID = Guid.NewGuid() };
            // AddHero puts the heroes in directly, without a push.
            foreach (Hero h in new[] { main, food, star }) gamer.AddHero(h);

            // A merge carries an int, the UniqueIDs of the heroes eaten, the main hero as it is
            // afterwards, and a double; the main keeps its UniqueID, so it is found again at level
            // 6.
            Message merge = Harness.Msg(GameLogType.HeroMerge);
            merge.AddInt(0);
            merge.AddObj(new List<Guid> { food.UniqueID });
            merge.AddObj(new Hero { HeroID = 1001, UniqueID = main.UniqueID, Level = 6 });
            merge.AddDouble(500);
            // An evolve names the hero by its UniqueID as a string, lists the heroes used up, and
            // sends the result under a new UniqueID with HeroID 2001.
            Message evolve = Harness.Msg(GameLogType.HeroEvolve);
            evolve.AddString(main.UniqueID.ToString());
            evolve.AddObj(new List<Guid> { star.UniqueID });
            evolve.AddObj(new Hero { HeroID = 2001, UniqueID = Guid.NewGuid(), Level = 6 });

            Harness.Send(merge);
            Assert.Equal(6, gamer.GetHero(main.UniqueID).Hero.Level);
            Assert.Null(gamer.GetHero(food.UniqueID));

            Harness.Send(evolve);
            // Food left with the merge, and star and the old main with the evolve, so the evolved
            // hero is the only one left.
            Assert.Equal(2001, gamer.HeroList.Single().Hero.HeroID);
            Assert.Equal(WikiStatus.Normal, gamer.HeroWikiList.Single(w => w.HeroID == 2001).Status);
        }

        [Fact]
        public void EquippingPutsTheItemOnTheHeroAndThePayTakesItFromTheBag()
        {
            LocalGamer gamer = Harness.SignedIn();
            Hero hero = new Hero { HeroID = 1001, UniqueID = Guid.NewGuid() };
            gamer.AddHero(hero);
            gamer.ItemList.Add(new Item { SlotKey = 3, ItemID = Rows.Sword, Number = 1 });
            Message equip = Harness.Msg(GameLogType.ItemEquip);
            equip.AddString(hero.UniqueID.ToString());
            equip.AddObj(new Item(Rows.Sword));

            // Both pushes go in one frame, the equip first: it puts the sword on the hero, and the
            // pay that follows empties bag slot 3.
            Harness.Send(equip, Deposit(GameLogType.DepositPay, 0, 0, GameValueType.None, 0, new List<Item> { new Item { SlotKey = 3, ItemID = Rows.Sword, Number = 1 } }));

            Assert.Equal(Rows.Sword, gamer.GetHero(hero.UniqueID).Hero.EquipList.Single().ItemID);
            Assert.Empty(gamer.ItemList);
        }

        [Fact]
        public void EnteringAStageKeepsItsHistoryAndBuildsTheBattleOfItsTables()
        {
            Harness.Config();
            LocalGamer gamer = Harness.SignedIn();
            // battleData is static; clearing it makes the assertions see the battle this push
            // builds, not one left by an earlier test.
            LocalCache.battleData = null;
            // Campaign 11 points to battle 21, whose scene "2" and single wave drive the battle
            // data checked below.
            Rows.Load(new CampaignSource { CampaignID = 11, BattleID = 21, CostEnergy = 6 });
            Rows.Load(new BattleSource { BattleID = 21, SceneName = "2", WaveList = new List<BattleWave> { new BattleWave { Group = 1 } } });
            Message enter = Harness.Msg(GameLogType.CampaignEnter);
            enter.AddObj(new CampaignHistory { CampaignID = 11, StarLevel = 3 });
            // The battle info ties battle 21 back to campaign 11 through its Var.
            enter.AddObj(new BattleInfo { UniqueID = Guid.NewGuid(), BattleID = 21, Type = BattleType.Campaign, Var = new BattleInfoVar { CampaignID = 11 } });

            Harness.Send(enter);

            Assert.Equal(3, gamer.CampaignHistoryList.Single(h => h.CampaignID == 11).StarLevel);
            COTK.Models.BattleData battle = LocalCache.battleData;
            // The scene name is the source's "2" with "map" in front.
            Assert.Equal("map2", battle.sceneName);
            Assert.True(battle.autoEnable);
            Assert.Single(battle.battleMaps);
            // The Exp loot equals the campaign's CostEnergy, 6.
            Assert.Equal(6, battle.resourceLoot.Single(v => v.Type == GameValueType.Exp).Value);
        }

        [Fact]
        public void TheMailListKeepsEachMailOnce()
        {
            LocalGamer gamer = Harness.SignedIn();
            // MailList is static, so it is emptied before counting.
            LocalCache.MailList.Clear();
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            Message first = Harness.Msg(GameLogType.MailListQuery);
            first.AddObj(new List<SystemMail> { new SystemMail { MailID = a, Title = "A" } });
            Message again = Harness.Msg(GameLogType.MailListQuery);
            again.AddObj(new List<SystemMail> { new SystemMail { MailID = a, Title = "A" }, new SystemMail { MailID = b, Title = "B" } });

            using (var rec = new Recorder())
            {
                // The second query repeats mail a, which is not added twice, and b follows it.
                Harness.Send(first, again);

                Assert.Equal(new[] { a, b }, LocalCache.MailList.Select(x => x.MailID));
                Assert.True(gamer.mailInit);
                // Each query raises a notification, including the one that brings mostly known
                // mail.
                Assert.Equal(2, rec.Count(NotifyType.MailListQuery));
            }
        }

        [Fact]
        public void ADailyRenewDropsDailyQuestsAndAsksForTheProfileAgain()
        {
            LocalGamer gamer = Harness.SignedIn();
            Rows.Load(new QuestSource { QuestID = 1, Type = QuestType.Daily }, new QuestSource { QuestID = 2, Type = QuestType.Main });
            gamer.QuestList.Add(new QuestProgress { SourceID = 1 });
            gamer.QuestList.Add(new QuestProgress { SourceID = 2 });

            // The renew push carries no fields.
            Harness.Send(Harness.Msg(GameLogType.GamerDailyRenew));

            // Only the daily quest 1 is dropped; main quest 2 stays.
            Assert.Equal(new[] { 2 }, gamer.QuestList.Select(q => q.SourceID));
            int ticket;
            // The renew makes the client send a request; SignedIn drained older ones, so the first
            // one read is this LoginSuccessInfo request.
            Assert.Equal(MessageCode.LoginSuccessInfo, Harness.Read(out ticket).Type);
        }

        [Fact]
        public void ExpIsTakenFromTheTotalAndOnlyForAPositiveGain()
        {
            LocalGamer gamer = Harness.SignedIn();
            gamer.Level = 4;
            gamer.Exp = 140;
            Message none = Harness.Msg(GameLogType.GamerGainExp);
            // Three ints, then a double; with a third int of 0 the push is ignored, so the level
            // stays 4 despite the other values.
            none.Int.AddRange(new[] { 9, 9, 0 });
            none.AddDouble(999);
            Harness.Send(none);
            Assert.Equal(4, gamer.Level);

            Message gain = Harness.Msg(GameLogType.GamerGainExp);
            // With a positive third int, 70, the level becomes 5 and Exp becomes the sent double,
            // 210.
            gain.Int.AddRange(new[] { 5, 10, 70 });
            gain.AddDouble(210);
            Harness.Send(gain);
            Assert.Equal(5, gamer.Level);
            Assert.Equal(210, gamer.Exp);
        }

        [Fact]
        public void AChargeUsesUpTheLargestMatchingChargeBonus()
        {
            LocalGamer gamer = Harness.SignedIn();
            // A charge at index 3 matches best (Index 3) and any (Index -1); best has the larger
            // Factor, 3 against 2, so only its Number drops from 1 to 0.
            var any = new ChargeReward { Index = -1, Factor = 2, Number = 1 };
            var best = new ChargeReward { Index = 3, Factor = 3, Number = 1 };
            // Index 4 does not match the charge, so this one stays despite its Factor of 5.
            var other = new ChargeReward { Index = 4, Factor = 5, Number = 1 };
            gamer.VIPData.ChargeRewardList.AddRange(new[] { any, best, other });
            Message charge = Harness.Msg(GameLogType.GamerChargedRMB);
            // The charged amount, then the index the bonuses are matched against.
            charge.Int.AddRange(new[] { 300, 3 });

            Harness.Send(charge);

            Assert.Equal(new[] { 1, 0, 1 }, new[] { any.Number, best.Number, other.Number });
            Assert.Equal(300, gamer.VIPData.ChargedRMB);
        }

        [Fact]
        public void AnAddedRewardCountsInItsHistory()
        {
            LocalGamer gamer = Harness.SignedIn();
            Message add = Harness.Msg(GameLogType.RewardAdd);
            add.AddObj(new Reward { RewardID = 5 });
            Message again = Harness.Msg(GameLogType.RewardAdd);
            again.AddObj(new Reward { RewardID = 5 });
            Message remove = Harness.Msg(GameLogType.RewardRemove);
            remove.AddInt(5);

            // Two adds of reward 5, then one remove, all in one frame.
            Harness.Send(add, again, remove);

            // After the remove, one reward entry is left, while the history still counts both
            // adds, daily and in total.
            Assert.Single(gamer.RewardList);
            RewardHistory history = gamer.RewardHistoryList.Single();
            Assert.Equal(2, history.DailyNumber);
            Assert.Equal(2, history.TotalNumber);
        }

        [Fact]
        public void AChatPushGoesToItsChannelAndDropsTheOldestPastTheCap()
        {
            Harness.SignedIn();
            LocalCache.ChannelMessageTable.Clear();
            // The cap is a static; it is restored in finally so later tests see the old value even
            // if this one fails.
            int cap = GlobalVar.MaxChatMessageQueueLength;
            GlobalVar.MaxChatMessageQueueLength = 2;
            try
            {
                // Three chat pushes to the "world" channel go in one frame.
                Harness.Send(new[] { "a", "b", "c" }.Select(text =>
                {
                    Message m = Harness.Msg(GameLogType.ChatMessage);
                    m.AddString("world");
                    m.AddObj(new ChatMessage { Content = text });
                    return m;
                }).ToArray());
            }
            finally
            {
                GlobalVar.MaxChatMessageQueueLength = cap;
            }

            // With a cap of 2, the oldest message, "a", is dropped and the order of the rest is
            // kept.
            Assert.Equal(new[] { "b", "c" }, LocalCache.ChannelMessageTable["world"].Select(m => m.Content));
        }

        [Fact]
        public void AShopQueryReplacesTheCachedShopAndABuyTakesOneFromItsStock()
        {
            // The shop query writes into the loaded configuration's refresh times, which are
            // checked at the end.
            Harness.Config();
            LocalGamer gamer = Harness.SignedIn();
            // A cached shop 2 with no sales, for the query to replace.
            gamer.ShopList.Add(new Shop { ShopID = 2 });
            Message query = Harness.Msg(GameLogType.ShopQuery);
            query.AddObj(new Shop { ShopID = 2, SaleList = new List<ShopSale> { new ShopSale { Index = 0, ItemID = Rows.Potion, Stack = 3 } } });
            Message buy = Harness.Msg(GameLogType.ShopBuyItem);
            // A buy carries the shop ID, the sale Index, then the item bought.
            buy.AddInt(2);
            buy.AddInt(0);
            buy.AddObj(new Item(Rows.Potion));

            using (var rec = new Recorder())
            {
                Harness.Send(query, buy);

                // The query replaced the cached shop rather than adding a second one.
                Shop shop = gamer.ShopList.Single();
                // The buy takes one from the stack of 3, leaving 2.
                Assert.Equal(2, shop.SaleList.Single().Stack);
                // The update notification's argument is the shop ID, 2.
                Assert.Equal(2, rec.Args(NotifyType.ShopUpdate)[0]);
                // The key is "shop" followed by the shop ID.
                Assert.True(GameManager.getInstance().getConfig().refreshTimeConfig.latestRefreshTime.ContainsKey("shop2"));
            }
        }
    }
}
