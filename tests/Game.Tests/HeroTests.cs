/*
 * Drives the hero screens with simulated taps on UI object paths, starting from the main city, and
 * checks the results on both the server gamer from GameServer.World and the client's LocalCache.
 * Start builds each gamer: it adds heroes at level 1 and rank 1, each with its own skill copies,
 * lets an arrange delegate change the gamer, and only then enters the main city. A server change
 * made after that point is not part of the client's first load. Every tap goes through
 * Playing.Type, and Playing.Until waits for the screen or reply it needs before the next tap.
 * Expected costs, gains and power are computed through Calculation.Instance() and SourceCache
 * tables rather than written as fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK.Views;
using CYMEZO.Game;
using DrasaNia.Framework;
using GameServer;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero jobs by taps from the main city, through the hero screens, against the server stand-in: the list and a
    /// hero's info, the formation, fusion, selling, feeding, evolving, breaking through, ranking up, skilling up, a hero from its fragments, more hero slots. The gamer is made on the server before Enter with some heroes more than a new
    /// gamer's two (which stand in the formation).
    /// </summary>
    public class HeroTests
    {
        /// <summary>
        /// This is the common prefix of every screen path. GameObject.Find resolves these
        /// slash-separated hierarchy paths, so renaming a parent object changes every lookup built
        /// on it.
        /// </summary>
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        /// <summary>
        /// The trailing space separates the object path from the handler name given to game.Type,
        /// so VILLAGE + "onHeroClick" reads as a path plus a handler. For that reason label lookups
        /// below spell out villagePanel/ instead of reusing VILLAGE as a bare path.
        /// </summary>
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel ";
        /// <summary>
        /// Callers append "cell" and an index with no space to address one cell. Adding " onClick"
        /// turns that into a tap on the cell.
        /// </summary>
        const string LIST = ANCHOR + "heroList(Clone)/";
        /// <summary>
        /// There is no trailing slash or space, so the value works as-is for GameObject.Find, and
        /// callers add " onX" to tap a handler on the panel.
        /// </summary>
        const string LIST_PANEL = ANCHOR + "UIHeroInfoListPanel(Clone)";

        /// <summary>The start, with a gamer whose heroes are a new gamer's and these, then Enter.</summary>
        static Playing Start(params int[] heroIDs)
        {
            // The empty arrange leaves the gamer as CreateGamer made it, plus the given heroes.
            return Start(gamer => { }, heroIDs);
        }

        /// <summary>The start, with a gamer whose heroes are a new gamer's and these, then what arrange changes, then Enter.</summary>
        static Playing Start(Action<Gamer> arrange, params int[] heroIDs)
        {
            Playing game = new Playing();
            // The gamer exists on the server under game.User before the client enters, so the
            // client's load at EnterMainCity sees it as arranged here.
            Gamer gamer = GameServer.World.CreateGamer(game.User, CYMEZO.Game.GamerHelper.RandomName());
            foreach (int heroID in heroIDs)
            {
                // Each hero gets a fresh UniqueID, so the same HeroID may be passed several times,
                // as in Start(102, 102, 102), and still give distinct heroes.
                Hero hero = new Hero { UniqueID = Guid.NewGuid(), HeroID = heroID, Level = 1, Rank = 1 };
                // The hero's SkillList is built from DeepClone copies of its Mob's skills, not
                // from the Mob's list itself. The skill test later reads Exp from this list.
                hero.SkillList = hero.Mob.SkillList.Select(s => s.DeepClone()).ToList();
                // Added heroes follow the new gamer's own two, so HeroList.Last() in the tests is
                // the last ID passed to Start.
                gamer.PvEData.HeroList.Add(hero);
            }
            // arrange runs after the heroes are added, so it can find and change them (levels,
            // equipment, formation entries) before the client has loaded anything.
            arrange(gamer);
            // Entering only at this point means the client's first load already includes every
            // change made above.
            game.EnterMainCity();
            return game;
        }

        static string Label(string path)
        {
            // If the object is absent, GetComponent is called on null and throws, so callers wait
            // with Playing.Until before reading.
            return GameObject.Find(ANCHOR + path).GetComponent<UILabel>().text;
        }

        /// <summary>The hero list from the main city, then the info of its cell's hero, which shows that hero.</summary>
        static void OpenInfo(Playing game, int cell, Hero hero)
        {
            game.Type(VILLAGE + "onHeroClick");
            // The list's cells are built after the tap, so the cell is tapped only once it exists.
            Playing.Until(() => GameObject.Find(LIST + "cell" + cell) != null);
            game.Type(LIST + "cell" + cell + " onClick");
            Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroInfoPanel(Clone)") != null);
            // The name check fails here when the cell index points at another hero, rather than
            // letting a later step act on the wrong hero.
            Assert.Equal(hero.Data.Name, Label("UIHeroInfoPanel(Clone)/labelHeroName"));
        }

        [Fact]
        public void TheHeroListShowsTheGamersHeroesTheWikiAndATappedHerosInfo()
        {
            // One hero (101) on top of the new gamer's two gives three heroes in all.
            using (Playing game = Start(101))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                game.Type(VILLAGE + "onHeroClick");
                Playing.Until(() => GameObject.Find(LIST + "cell2") != null);
                // LabelNum reads count/limit, and the count is 3 here: two starting heroes plus
                // 101.
                Assert.Equal("3/" + gamer.PvEData.MaxHeroSlotNumber, Label("UIHeroInfoListPanel(Clone)/LabelNum"));

                // The wiki (after QueryHeroWikiList): every hero of the table with a dex number, in its order.
                game.Type(LIST_PANEL + " onHeroGalleryClick");
                // The expected wiki is every HeroSource with DexIndex above zero, sorted by it.
                // The wait also requires cell0 to read "No.1", which tells the wiki apart from the
                // hero list that used the same cell names.
                HeroSource[] dex = SourceCache<HeroSource>.GetSourceList().Where(h => h.DexIndex > 0).OrderBy(h => h.DexIndex).ToArray();
                Playing.Until(() => GameObject.Find(LIST + "cell" + (dex.Length - 1)) != null && Label("heroList(Clone)/cell0/levelInfo") == "No.1");
                // Names are compared cell by cell in dex order, so both the set of heroes and
                // their order must match.
                Assert.Equal(dex.Select(h => h.Name), Enumerable.Range(0, dex.Length).Select(i => Label("heroList(Clone)/cell" + i + "/nameInfo")));
                // No cell one past the last dex entry may exist, which rules out extra entries.
                Assert.Null(GameObject.Find(LIST + "cell" + dex.Length));
                // This switches back to the hero list before cell2 is tapped below.
                game.Type(LIST_PANEL + " onHeroInfoClick");

                // The list puts the formation's heroes first; the third is the hero given.
                game.Type(LIST + "cell2 onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroInfoPanel(Clone)") != null);
                // The formation's two heroes come first in the list, so cell2 is 101, which Start
                // appended last.
                Hero hero = gamer.PvEData.HeroList.Last();
                Assert.Equal(hero.Data.Name, Label("UIHeroInfoPanel(Clone)/labelHeroName"));
                // Power is recomputed through Calculation and compared as text, so the label must
                // show it in plain ToString form.
                Assert.Equal(Calculation.Instance().CalculateHeroPower(hero).ToString(), Label("UIHeroInfoPanel(Clone)/labelHeroPower"));
            }
        }

        [Fact]
        public void AHeroSetInAnEmptySlotStandsInTheSavedFormation()
        {
            using (Playing game = Start(101))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // Start(101) appends 101 last, and it stands outside the formation; it is the hero
                // expected in the saved group.
                Hero hero = gamer.PvEData.HeroList.Last();
                game.Type(VILLAGE + "onFormationClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIFormationMenu(Clone)") != null);

                // Slot 4 of the grid is open and empty; the picker lists the formation's heroes first, then the rest.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onEmptyClick 4");
                Playing.Until(() => GameObject.Find(LIST + "cell1") != null);
                game.Type(LIST + "cell1 onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIFormationMenu(Clone)") != null);
                // onGoClick sends the formation. The wait below polls the server's group 1 until
                // the set hero appears in it.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");

                Playing.Until(() => gamer.PvEData.FormationGroupList.Find(g => g.Group == 1).HeroList.Any(f => f.HeroUniqueID == hero.UniqueID));
                FormationHero set = gamer.PvEData.FormationGroupList.Find(g => g.Group == 1).HeroList.Find(f => f.HeroUniqueID == hero.UniqueID);
                // The saved LineIndex and Column must map back, through
                // HeroHelper.GetFormationSlot, to grid slot 4, the slot that was tapped.
                Assert.Equal(4, CYMEZO.Game.HeroHelper.GetFormationSlot(set.LineIndex, set.Column));
                // The client's group 1 holds three heroes: the starting two plus the one just set.
                Assert.Equal(3, LocalCache.Gamer.FormationGroupList.Find(g => g.Group == 1).HeroList.Count);

                // The menu must close after saving before it is opened a second time.
                Playing.Until(() => GameObject.Find(ANCHOR + "UIFormationMenu(Clone)") == null);
                game.Type(VILLAGE + "onFormationClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIFormationMenu(Clone)") != null);
                // Again: an empty formation is refused by a message; nothing is sent.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onCancelClick");
                // onCancelClick comes before this Go tap. The message box and the unchanged server
                // count below show what Go does in that state.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                // The server's group 1 still holds three heroes, so no new formation reached it.
                Assert.Equal(3, gamer.PvEData.FormationGroupList.Find(g => g.Group == 1).HeroList.Count);
            }
        }

        [Fact]
        public void ThreeHeroesOfAStarLevelFuseIntoAHeroOfTheirForgeGroup()
        {
            // The three copies of 102 each have their own UniqueID, so the picker offers them as
            // separate cells.
            using (Playing game = Start(102, 102, 102))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // Money is read before fusion so the forge group's Cost can be checked as the
                // exact difference.
                int money = gamer.ValueList.Get(GameValueType.Money);
                game.Type(VILLAGE + "onFusionClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroFusionPanel(Clone)") != null);
                // Same-star fusion is chosen before the material picker is opened.
                game.Type(ANCHOR + "UIHeroFusionPanel(Clone) onSameFusionClick");
                game.Type(ANCHOR + "UIHeroFusionPanel(Clone) onHeroClick");
                Playing.Until(() => GameObject.Find(LIST + "cell2") != null);
                game.Type(LIST + "cell0 onClick");
                game.Type(LIST + "cell1 onClick");
                game.Type(LIST + "cell2 onClick");
                // All three cells are tapped before confirming, and the picker then returns to the
                // fusion panel.
                game.Type(ANCHOR + "UIMatHeroList(Clone) onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroFusionPanel(Clone)") != null);
                game.Type(ANCHOR + "UIHeroFusionPanel(Clone) onFusionClick");

                // The three go, one hero of the 3-star forge group's drops comes.
                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 3);
                // The expected group is the first forge group with StarLevel 3 and IsAdvance
                // false. Its drops name items, and each item's HeroID is a possible result.
                HeroForgeGroupSource group = SourceCache<HeroForgeGroupSource>.GetSourceList().First(g => g.StarLevel == 3 && !g.IsAdvance);
                // Five heroes (two starting plus three) minus three materials plus one result
                // leaves three.
                Assert.Equal(3, gamer.PvEData.HeroList.Count);
                // The result is one of several drops, so the check is only that its HeroID belongs
                // to the group's drops.
                Assert.Contains(gamer.PvEData.HeroList.Last().HeroID, group.DropList.Select(d => SourceCache<ItemSource>.GetSource(d.ItemID).HeroID));
                Assert.Equal(money - group.Cost, gamer.ValueList.Get(GameValueType.Money));
                // Client and server hold the same UniqueID for the new hero, so the client
                // received the created hero itself.
                Assert.Equal(gamer.PvEData.HeroList.Last().UniqueID, LocalCache.Gamer.HeroList.Last().Hero.UniqueID);
            }
        }

        [Fact]
        public void SellingTheChosenHeroesTakesThemAwayForTheirPrice()
        {
            // The two 201 heroes stand outside the formation, so the sell list shows only them.
            using (Playing game = Start(201, 201))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = gamer.ValueList.Get(GameValueType.Money);
                game.Type(VILLAGE + "onHeroClick");
                Playing.Until(() => GameObject.Find(LIST + "cell0") != null);
                game.Type(LIST_PANEL + " onHeroSellClick");
                Playing.Until(() => GameObject.Find(LIST + "cell1") != null);

                // Nothing chosen: the confirm only shows a tip.
                game.Type(LIST_PANEL + " onConfirmClick");
                Assert.Null(GameObject.Find(ANCHOR + "PopSellHeroMenu(Clone)"));

                // The sell list holds the heroes out of the formation: the two given.
                game.Type(LIST + "cell0 onClick");
                // Only cell0 is chosen, so the expected sale price is one 201's Price.
                int price = SourceCache<HeroSource>.GetSource(201).Price;
                // The label is fetched once from the panel's UIHeroGalleryList and kept, so the
                // later wait reads this same label as the list is rebuilt.
                UILabel sellPrice = GameObject.Find(LIST_PANEL).GetComponent<UIHeroGalleryList>().labelRes;
                Assert.Equal(price.ToString(), sellPrice.text);
                game.Type(LIST_PANEL + " onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopSellHeroMenu(Clone)") != null);
                game.Type(ANCHOR + "PopSellHeroMenu(Clone) onConfirmClick");

                // Four heroes minus the one sold leaves three on the client.
                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 3);
                // The rebuilt list has nothing chosen, and its price says so.
                Playing.Until(() => sellPrice.text == "0");
                Assert.Equal(3, gamer.PvEData.HeroList.Count);
                // The server's money must rise by exactly one Price.
                Assert.Equal(money + price, gamer.ValueList.Get(GameValueType.Money));
                // This path spells out villagePanel/ because VILLAGE ends with a space. The silver
                // label is polled because it updates only after the reply arrives.
                Playing.Until(() => Label("FarmMenuControl/villagePanel/labelSilver") == (money + price).ToString());
                Assert.Equal("3/" + gamer.PvEData.MaxHeroSlotNumber, Label("UIHeroInfoListPanel(Clone)/LabelNum"));
            }
        }

        [Fact]
        public void FeedingAHeroEatsTheChosenHeroesForExpAndMoney()
        {
            using (Playing game = Start(201, 201))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // 102 is not passed to Start, so this Find depends on the new gamer's own heroes
                // including a 102. A null here would make OpenInfo fail.
                Hero hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 102);
                int money = gamer.ValueList.Get(GameValueType.Money);
                // Cell 0 is expected to hold that 102, and OpenInfo checks this by name.
                OpenInfo(game, 0, hero);
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onUpgradeClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroMergePanel(Clone)") != null);

                // No material chosen: the confirm is refused by a message, nothing is sent.
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                // The box is dismissed so the next taps reach the merge panel.
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onCenterButtonClick");

                // The auto choice takes the two exp heroes out of the formation.
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onSelectClick");
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onConfirmClick");
                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 2);
                // The eaten heroes are no longer on the server, so fresh Hero objects with only
                // HeroID 201 and Level 1 rebuild them for the cost and exp formulas.
                Hero[] eaten = { new Hero { HeroID = 201, Level = 1 }, new Hero { HeroID = 201, Level = 1 } };
                Assert.Equal(2, gamer.PvEData.HeroList.Count);
                // The merge cost depends on both the fed hero and the materials, and the expected
                // money is the start minus that cost.
                Assert.Equal(money - Calculation.Instance().GetHeroMergeCost(hero, eaten.ToList()), gamer.ValueList.Get(GameValueType.Money));
                // Exp is compared directly with the materials' merge exp, so the hero's Exp before
                // feeding must be zero for this to hold.
                Assert.Equal(Calculation.Instance().GetHeroMergeExp(eaten.ToList()), hero.Exp);
                Hero shown = LocalCache.Gamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID).Hero;
                // The client's copy must carry the same level and exp as the server's hero.
                Assert.Equal(hero.Level, shown.Level);
                Assert.Equal(hero.Exp, shown.Exp);
                Playing.Until(() => Label("FarmMenuControl/villagePanel/labelSilver") == gamer.ValueList.Get(GameValueType.Money).ToString());

                // An empty slot opens the picker over the menu; home closes both.
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onMatClick 0");
                // Playing.Opened is used for the picker. The wait after the home tap then requires
                // both the merge menu control, looked up without ANCHOR, and the picker to be
                // gone.
                Playing.Until(() => Playing.Opened(ANCHOR + "UIMatHeroList(Clone)"));
                game.Type(VILLAGE + "onHomeClick");
                Playing.Until(() => GameObject.Find("heroMergeMenuControl(Clone)") == null && GameObject.Find(ANCHOR + "UIMatHeroList(Clone)") == null);
            }
        }

        [Fact]
        public void AHeroAtItsTopLevelEvolvesWithItsMaterialsOrWithGemsForTheMaterialsTheGamerLacks()
        {
            // Two Zhang Liaos (102) at level 60 evolve into 103: the first with two exp heroes (201), the second, for a VIP 13
            // gamer, with the one exp hero left, taken out of the formations, and gems for the other.
            using (Playing game = Start(g =>
            {
                // Every 102, the new gamer's and the one passed, is set to level 60, so two of
                // them reach the evolve screen.
                g.PvEData.HeroList.FindAll(h => h.HeroID == 102).ForEach(h => h.Level = 60);
                // Each formation entry's UniqueID is resolved through GetHero, and entries that
                // are 201s are removed from every group, which leaves both 201s outside the
                // formations.
                g.PvEData.FormationGroupList.ForEach(f => f.HeroList.RemoveAll(h => g.GetHero(h.HeroUniqueID).HeroID == 201));
                // VIP 13 and 20000 RMB cover buying the missing material with gems. The RMB
                // balance is checked later against the cost the popup shows.
                g.VIPData.Level = 13;
                g.ValueList.Change(GameValueType.RMB, 20000);
            }, 201, 102, 201))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                Hero hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 102);
                int money = gamer.ValueList.Get(GameValueType.Money);
                // Cell 1 is expected to be the first 102 found, and OpenInfo checks its name.
                OpenInfo(game, 1, hero);
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onEvoClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroEvoPanel(Clone)") != null);
                game.Type(ANCHOR + "UIHeroEvoPanel(Clone) onConfirmClick");

                // The show of the new hero, then its confirm.
                Playing.Until(() => GameObject.Find(ANCHOR + "gachaShowUI(Clone)")?.GetComponent<GachaShowUIManager>().confirmButtonCenter.activeSelf == true);
                game.Type(ANCHOR + "gachaShowUI(Clone) OnConfirmed");
                // Single fails if there is not exactly one 103, so after the first evolve only
                // that hero has changed.
                Hero evolved = gamer.PvEData.HeroList.Single(h => h.HeroID == 103);
                Assert.Equal(hero.Data.StarLevel + 1, evolved.Data.StarLevel);
                // Five heroes minus the two 201s used gives three, since the evolved hero still
                // counts.
                Assert.Equal(3, gamer.PvEData.HeroList.Count);
                List<HeroSource> materials = hero.Data.EvolveMaterialList.Select(id => SourceCache<HeroSource>.GetSource(id)).ToList();
                // The expected cost comes from the hero's EvolveMaterialList, each ID mapped to
                // its HeroSource.
                Assert.Equal(money - Calculation.Instance().GetHeroEvolveCost(hero, materials), gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(3, LocalCache.Gamer.HeroList.Count);

                // Find now returns the remaining 102, because the first one has become 103.
                hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 102);
                OpenInfo(game, 0, hero);
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onEvoClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroEvoPanel(Clone)") != null);
                // onShortClick takes the path that buys missing materials with gems. It opens a
                // resource-buy popup that shows the price.
                game.Type(ANCHOR + "UIHeroEvoPanel(Clone) onShortClick");
                Playing.Until(() => Playing.Opened("PopMainResourceBuy(Clone)"));
                // The shown cost is parsed from the popup's label and then checked against the RMB
                // spent, so label and charge must agree.
                int cost = int.Parse(GameObject.Find(ANCHOR + "PopMainResourceBuy(Clone)").GetComponent<PopArenaBuyTimes>().LabelCost.text);
                game.Type(ANCHOR + "PopMainResourceBuy(Clone) onUseClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "gachaShowUI(Clone)")?.GetComponent<GachaShowUIManager>().confirmButtonCenter.activeSelf == true);
                // The hero keeps its UniqueID through the evolve, and only its HeroID changes to
                // 103.
                Assert.Equal(103, gamer.GetHero(hero.UniqueID).HeroID);
                Assert.Equal(20000 - cost, gamer.ValueList.Get(GameValueType.RMB));
                // The one 201 left was used as a material, so no 201 remains.
                Assert.DoesNotContain(gamer.PvEData.HeroList, h => h.HeroID == 201);
            }
        }

        [Fact]
        public void AHeroAtItsTopLevelBreaksThroughWithItsMaterialsForTenLevelsMore()
        {
            // Guan Yu (4 stars) at level 60 breaks through with two exp heroes (his PowerUpMaterial), from gamer level 25.
            using (Playing game = Start(g => { g.CoreData.Level = 25; g.ValueList.Change(GameValueType.Money, 200000); }, 101, 201, 201))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                Hero hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 101);
                // The level is set on the server's hero only, after Start has already entered the
                // main city.
                hero.Level = 60;
                int money = gamer.ValueList.Get(GameValueType.Money);
                // Cell 2 is expected to hold 101, and OpenInfo checks its name.
                OpenInfo(game, 2, hero);
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onBreakClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroBreakThroughPanel(Clone)") != null);

                // No material chosen: refused by a message.
                game.Type(ANCHOR + "UIHeroBreakThroughPanel(Clone) onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onCenterButtonClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") == null);

                // The picker lists the exp heroes, the formation's first.
                game.Type(ANCHOR + "UIHeroBreakThroughPanel(Clone) onMatClick 0");
                Playing.Until(() => GameObject.Find(LIST + "cell2") != null);
                game.Type(LIST + "cell1 onClick");
                // Both exp heroes are chosen, the two 201s passed to Start.
                game.Type(LIST + "cell2 onClick");
                game.Type(ANCHOR + "UIMatHeroList(Clone) onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroBreakThroughPanel(Clone)") != null);
                game.Type(ANCHOR + "UIHeroBreakThroughPanel(Clone) onConfirmClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                // The left button accepts the confirm box.
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");

                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 3);
                // One break-through takes PowerLevel to 1 and MaxLevel from 60 to 70.
                Assert.Equal(1, hero.PowerLevel);
                Assert.Equal(70, hero.MaxLevel);
                // hero has already changed by this point, so GetHeroPowerUpCost is computed on its
                // new state.
                Assert.Equal(money - Calculation.Instance().GetHeroPowerUpCost(hero), gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(1, LocalCache.Gamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID).Hero.PowerLevel);
            }
        }

        [Fact]
        public void AHeroWearingItsRankEquipmentRanksUpAndUsesItUp()
        {
            // Zhang Liao wears the three items his rank 1 asks for.
            using (Playing game = Start(g => g.PvEData.HeroList.Find(h => h.HeroID == 102).EquipList =
                new List<Item> { new Item(1001, 1), new Item(1002, 1), new Item(1003, 1) }))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                Hero hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 102);
                OpenInfo(game, 0, hero);
                // No confirm box is expected for rank-up, so the wait polls the client's copy
                // until it reaches rank 2.
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onPromClick");

                Playing.Until(() => LocalCache.Gamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID).Hero.Rank == 2);
                Assert.Equal(2, hero.Rank);
                // The equipment is used up on both the server and the client.
                Assert.Empty(hero.EquipList);
                Assert.Empty(LocalCache.Gamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID).Hero.EquipList);
            }
        }

        [Fact]
        public void ASkillGainsTheExpOfHeroesWithTheSameSkill()
        {
            // Zhang Liao's fire arrow (1102) learns from a second Zhang Liao.
            using (Playing game = Start(102))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                Hero hero = gamer.PvEData.HeroList.Find(h => h.HeroID == 102);
                // The 102 passed to Start is last, and the auto choice is expected to take it as
                // the material.
                Hero material = gamer.PvEData.HeroList.Last();
                int money = gamer.ValueList.Get(GameValueType.Money);
                OpenInfo(game, 0, hero);
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) onSkillMergeClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroMergePanel(Clone)") != null);
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onSelectClick");
                game.Type(ANCHOR + "UIHeroMergePanel(Clone) onConfirmClick");
                // A 3-star material asks first.
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                // The left button accepts the 3-star warning.
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");

                // Three heroes minus the one eaten leaves two.
                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 2);
                MobSkill skill = hero.SkillList.Find(s => s.SkillID == 1102);
                // Expected exp for skill 1102 from the single material.
                int exp = Calculation.Instance().GetHeroUpgradeSkillExp(new List<Hero> { material }, 1102);
                Assert.Equal(exp, skill.Exp);
                // The cost is computed for skill 1102 at level 1 with one material, which is the
                // skill's state before the upgrade.
                Assert.Equal(money - Calculation.Instance().GetHeroUpgradeSkillCost(new MobSkill { SkillID = 1102, Level = 1 }, 1), gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(skill.Exp, LocalCache.Gamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID).Hero.SkillList.Find(s => s.SkillID == 1102).Exp);
            }
        }

        [Fact]
        public void EnoughFragmentsMakeTheirHero()
        {
            // Zhang Liao's card takes 20 of his fragments; Guan Yu's 30, of which the gamer has none.
            using (Playing game = Start(g => g.ItemData.ItemList.AddItem(new Item(6102, 20))))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = gamer.ValueList.Get(GameValueType.Money);
                game.Type(VILLAGE + "onHeroChipsClick");
                // The wait is for cell1, so that both fragment cells exist before tapping.
                Playing.Until(() => GameObject.Find(ANCHOR + "herofragmentList(Clone)/cell1") != null);

                // Too few fragments: the tap shows where to get them instead.
                game.Type(ANCHOR + "herofragmentList(Clone)/cell1 onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainHeroFromlList(Clone)") != null);
                // The info panel must not open for a hero whose fragments fall short.
                Assert.Null(GameObject.Find(ANCHOR + "UIHeroInfoPanel(Clone)"));

                // The mergeable ones come first.
                game.Type(ANCHOR + "herofragmentList(Clone)/cell0 onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIHeroInfoPanel(Clone)") != null);
                // The handler name begins with a capital O, unlike the others.
                game.Type(ANCHOR + "UIHeroInfoPanel(Clone) OnMergeClick");

                Playing.Until(() => LocalCache.Gamer.HeroList.Count == 3);
                // The new hero is appended last on the server.
                Assert.Equal(102, gamer.PvEData.HeroList.Last().HeroID);
                // The 20 held fragments all go into the merge, so none remain; null inventory
                // slots are skipped while counting.
                Assert.Equal(0, gamer.ItemData.ItemList.Count(i => i != null && i.ItemID == 6102));
                // The charge is item 5102's ForgeCost, read from that item rather than from the
                // fragment item 6102.
                Assert.Equal(money - SourceCache<ItemSource>.GetSource(5102).ForgeCost, gamer.ValueList.Get(GameValueType.Money));
                // The client's item list may hold null slots, hence the null check.
                Playing.Until(() => !LocalCache.Gamer.ItemList.Exists(i => i != null && i.ItemID == 6102));
                Playing.Until(() => Label("FarmMenuControl/villagePanel/labelSilver") == gamer.ValueList.Get(GameValueType.Money).ToString());
            }
        }

        [Fact]
        public void GemsBuyFiveHeroSlotsMore()
        {
            // Exactly HERO_SLOT_COST gems are given, so one purchase brings the balance to zero.
            using (Playing game = Start(g => g.ValueList.Change(GameValueType.RMB, Answers.HERO_SLOT_COST)))
            {
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // Cells 0 to slots-1 are heroes or empty room, so the cell numbered slots is the
                // plus cell.
                int slots = gamer.PvEData.MaxHeroSlotNumber;
                game.Type(VILLAGE + "onHeroClick");
                // The list fills the hero room with empty cells, then the plus cell.
                Playing.Until(() => GameObject.Find(LIST + "cell" + slots) != null);
                game.Type(LIST + "cell" + slots + " onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainResourceBuy(Clone)") != null);
                game.Type(ANCHOR + "PopMainResourceBuy(Clone) onUseClick");

                // The limit grows by HERO_SLOT_STEP on the client first, then the server is
                // checked.
                Playing.Until(() => LocalCache.Gamer.MaxHeroSlotNumber == slots + Answers.HERO_SLOT_STEP);
                Assert.Equal(slots + Answers.HERO_SLOT_STEP, gamer.PvEData.MaxHeroSlotNumber);
                Assert.Equal(0, gamer.ValueList.Get(GameValueType.RMB));
                // The village's gem label must follow to "0".
                Playing.Until(() => Label("FarmMenuControl/villagePanel/labelGem") == "0");
            }
        }

        [Fact]
        public void AHeroListClosedAfterARefusedRoomPurchaseIsNotifiedNoMore()
        {
            // No heroes and no gems are added, so the purchase below is refused.
            using (Playing game = Start())
            {
                int slots = GameServer.World.FindGamer(game.User).PvEData.MaxHeroSlotNumber;
                game.Type(VILLAGE + "onHeroClick");
                Playing.Until(() => GameObject.Find(LIST + "cell" + slots) != null);
                game.Type(LIST + "cell" + slots + " onClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainResourceBuy(Clone)") != null);
                // No gems: the short-of-gems box, no purchase, so no HeroBuyCapacity reply unbinds the list.
                game.Type(ANCHOR + "PopMainResourceBuy(Clone) onUseClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") != null);
                // The list is closed while the short-of-gems box is still up.
                game.Type(LIST_PANEL + " onCloseClick");
                Playing.Until(() => GameObject.Find(LIST_PANEL) == null);

                // Its wiki's reply (the next list's gallery) would reach the closed list.
                Assert.Empty(COTK.ClientNotifier.Instance().FindAll<HeroInfoListManager>());
            }
        }
    }
}
