/*
 * Drives the campaign through the Player's screens by typed taps and checks both the server's
 * Gamer and the client's LocalCache after each step. Helpers set up the gamer at the server before
 * the main city is entered, open a chapter list from the city, and run an elite stage to its lose
 * dialog. Each test then taps its way in and asserts energy, money, gems, history and the labels
 * shown. Battles are waited on with Playing.Until stepped at BATTLE_FRAME. Each test holds its
 * Playing in a using block, so it is disposed even when an assertion fails.
 */
using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The campaign through the Player's scenes: the chapter list, the formation, the line battle in ARENA and its result.
    /// </summary>
    public class CampaignTests
    {
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        /// <summary>
        /// Path prefix of the centre anchor under the UI root, under which the tapped menus and the
        /// message box are found.
        /// </summary>
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";

        /// <summary>The main city, its loading screen gone, then the battle map's first chapter (or the tap's) and its stage list.</summary>
        internal static void OpenChapter(Playing game, string chapterTap = "onBattleClick 1-1")
        {
            game.EnterMainCity();
            // The village panel's battle button is tapped only once the scene switcher clone, the
            // loading screen, is gone.
            Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
            game.Type(ANCHOR + "FarmMenuControl/villagePanel onBattleClick");
            Playing.Until(() => Playing.Opened("UIBattleMenuMap(Clone)"));
            // chapterTap is a method name plus its argument on the map, so the same helper opens a
            // normal chapter (onBattleClick) or an elite one (onEliteClick).
            game.Type("UIBattleMenuMap(Clone) " + chapterTap);
            Playing.Until(() => Playing.Opened("popBattleChapterList(Clone)"));
        }

        /// <summary>
        /// The server's gamer of the user, before its login: level 5 with chapter 1's two stages won with three stars
        /// (the elite stage opens), at the VIP level with the gems that pay never brings.
        /// </summary>
        static Gamer EliteGamer(Playing game, int vipLevel, int gems)
        {
            // Runs before OpenChapter enters the main city, so the level, VIP level, gems and
            // history set below are already in place when the client first loads the gamer.
            Gamer gamer = GameServer.World.CreateGamer(game.User, "Elite");
            gamer.CoreData.Level = 5;
            gamer.VIPData.Level = vipLevel;
            gamer.ValueList.Change(GameValueType.RMB, gems);
            // Both normal stages of chapter 1 are won with three stars, which the elite tests
            // below rely on to reach stage 101.
            gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 1, TotalTimes = 1, WinTimes = 1, StarLevel = 3 });
            gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 2, TotalTimes = 1, WinTimes = 1, StarLevel = 3 });
            return gamer;
        }

        /// <summary>The elite stage entered from its list with the gamer's formation, up to its revive dialog: its boss outlasts the battle's time.</summary>
        static UIBattleLoseDialog LoseTheEliteStage(Playing game)
        {
            OpenChapter(game, "onEliteClick 1-1");
            game.Type("popBattleChapterList(Clone) onEnterClick 0");
            Playing.Until(() => Playing.Opened("UIFormationMenu(Clone)"));
            game.Type("UIFormationMenu(Clone) onGoClick");
            // The second argument steps the wait in battle frames, so the fight runs on its own
            // clock until the lose dialog clone appears.
            Playing.Until(() => GameObject.Find("loseDialog(Clone)") != null, BATTLE_FRAME);
            return GameObject.Find("loseDialog(Clone)").GetComponent<UIBattleLoseDialog>();
        }

        internal static string MessageBox()
        {
            GameObject box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)");
            // Returns the empty string when no box is open, so a wait comparing it with a prompt
            // keeps polling until the box shows.
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : string.Empty;
        }

        [Fact]
        public void AStageEnteredFromTheChapterListIsFoughtInTheArenaAndItsResultPaidOut()
        {
            using (Playing game = new Playing())
            {
                OpenChapter(game);
                // The login made this user's gamer, so it is looked up after OpenChapter rather
                // than created.
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int energy = gamer.PvEData.Energy;
                int money = gamer.ValueList.Get(GameValueType.Money);
                // Source data for campaign 1 supplies the energy cost and rewards, so the
                // assertions follow the data instead of fixed numbers.
                CampaignSource stage = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1);

                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => Playing.Opened("UIFormationMenu(Clone)"));
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                // Energy is taken by the time the ARENA scene has loaded, before any fighting, and
                // exactly CostEnergy is taken.
                Assert.Equal(energy - stage.CostEnergy, gamer.PvEData.Energy);

                // The first wave's boss falls and the next wave is called in; the last one's fall wins the stage.
                Playing.Until(() => GameObject.Find("Main Camera/arenaUI/nextObj") != null, BATTLE_FRAME);
                // Typing Next on the arena UI calls in the next wave once the nextObj marker has
                // appeared.
                game.Type("Main Camera/arenaUI Next");
                // The win dialog must exist and have finished playing before the rewards are
                // checked.
                Playing.Until(() => GameObject.Find("winDialog(Clone)") != null
                    && !GameObject.Find("winDialog(Clone)").GetComponent<UIBattleWin>().isPlaying, BATTLE_FRAME);
                CampaignHistory history = gamer.PvEData.CampaignHistoryList.Single(h => h.CampaignID == stage.CampaignID);
                Assert.Equal(1, history.WinTimes);
                Assert.Equal(3, history.StarLevel);
                Assert.Equal(money + stage.RewardList.Single(v => v.Type == GameValueType.Money).Value, gamer.ValueList.Get(GameValueType.Money));
                // Exp is compared as a total with one run's reward, while money is compared with
                // its value before the battle.
                Assert.Equal(Calculation.Instance().GetCampaignRewardExp(stage), gamer.CoreData.Exp);

                game.Type("winDialog(Clone) MakeSure");
                // Back in FARM, the city is ready when FarmMenuControl exists and the scene
                // switcher is gone. Only then is the village read.
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("FarmMenuControl") != null
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                // The silver label is waited on until it equals the server's money, instead of
                // being asserted at once.
                Playing.Until(() => village.labelSilver.text == gamer.ValueList.Get(GameValueType.Money).ToString());
                // The energy label reads the current energy, a slash, then the client's MaxEnergy.
                Assert.Equal(gamer.PvEData.Energy + "/" + LocalCache.Gamer.MaxEnergy, village.labelPhysicalPower.text);
                Assert.Equal(3, LocalCache.Gamer.CampaignHistoryList.Single(h => h.CampaignID == stage.CampaignID).StarLevel);

                // The main city opens the chapter list where the player left it; closing it and the map shows the city again.
                Playing.Until(() => Playing.Opened("popBattleChapterList(Clone)"));
                game.Type("popBattleChapterList(Clone) onCloseClick");
                game.Type("UIBattleMenuPanel(Clone) onCloseClick");
                // The battle menu control is gone once both close taps have run.
                Playing.Until(() => GameObject.Find("battleMenuControl(Clone)") == null);
            }
        }

        [Fact]
        public void EnteringWithTooLittleEnergyShowsTheEnergyPromptAndNoBattle()
        {
            using (Playing game = new Playing())
            {
                // Made before OpenChapter, so the gamer enters the city one energy short of stage
                // 1's cost.
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Tired");
                gamer.PvEData.Energy = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1).CostEnergy - 1;
                OpenChapter(game);

                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => Playing.Opened("UIFormationMenu(Clone)"));
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => MessageBox() == model.TxtConstants.TXT_NOT_ENOUGH_ENERGY);
                // About a second of frames at 0.033 s passes before the scene is checked, so a
                // late scene change would show.
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Assert.Equal((int)SceneType.FARM, Application.loadedLevel);
                // No battle was started at the server and no history row was written.
                Assert.Null(gamer.CurrentBattleInfo);
                Assert.Empty(gamer.PvEData.CampaignHistoryList);
            }
        }

        [Fact]
        public void AThreeStarStageIsSweptWithCouponsAndItsRunsPaidOut()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Sweeper");
                // Stage 1 is already won with three stars and played once today.
                gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 1, DailyTimes = 1, TotalTimes = 1, WinTimes = 1, StarLevel = 3 });
                // Three coupons of item 551. They pay for three runs, so the ten-run button sweeps
                // three.
                gamer.ItemData.ItemList.AddItem(new Item { ItemID = 551, Number = 3 }, new System.Collections.Generic.List<Item>());
                int energy = gamer.PvEData.Energy;
                int money = gamer.ValueList.Get(GameValueType.Money);
                CampaignSource stage = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1);
                // Each run drops the stage's iron ore, so the result lists items.
                ItemDrop ore = stage.ItemDropList.Single(d => d.ItemID == 2001);
                int chance = ore.Chance;
                // The source is shared cache data, so the drop chance is raised to 10000 here and
                // restored once the result menu has opened.
                ore.Chance = 10000;
                OpenChapter(game);

                // A VIP 0 gamer with coupons: the ten-run button sweeps as many runs as the coupons pay for.
                game.Type("popBattleChapterList(Clone) onDestoryClick 1");
                Playing.Until(() => Playing.Opened("PopBattleRushMenu(Clone)"));
                game.Type(ANCHOR + "PopBattleRushMenu(Clone) onRushClick 10");
                Playing.Until(() => Playing.Opened("PopBattleRushResultMenu(Clone)"));
                ore.Chance = chance;
                // Three runs cost three times the energy and all three coupons, and money grows by
                // three runs' reward.
                Assert.Equal(energy - 3 * stage.CostEnergy, gamer.PvEData.Energy);
                Assert.Equal(0, gamer.ItemData.ItemList.Count(551));
                Assert.Equal(money + 3 * stage.RewardList.Single(v => v.Type == GameValueType.Money).Value, gamer.ValueList.Get(GameValueType.Money));
                // TotalTimes was 1 before the sweep, so three swept runs make 4.
                Assert.Equal(4, gamer.PvEData.CampaignHistoryList.Single().TotalTimes);
                PopBattleRushResultMenu result = GameObject.Find("PopBattleRushResultMenu(Clone)").GetComponent<PopBattleRushResultMenu>();
                // The result labels are filled after the menu opens, so the money label is waited
                // on and the exp label is read after it.
                Playing.Until(() => result.moneyLabel.text == (3 * stage.RewardList.Single(v => v.Type == GameValueType.Money).Value).ToString());
                Assert.Equal((3 * Calculation.Instance().GetCampaignRewardExp(stage)).ToString(), result.expLabel.text);
                Assert.Equal(gamer.PvEData.Energy, LocalCache.Gamer.Energy);
                // The client holds the server's energy and the day's sweep count of 3.
                Assert.Equal(3, LocalCache.Gamer.DailyAutoCampaignTimes);
                // With the ore sure to drop, the no-equipment marker stays hidden.
                Assert.False(result.equipNone.gameObject.activeSelf);
                // The drops slide in a tenth of a second each (UIRewardsList.SlideShow); the OK waits for them.
                float shown = Time.time;
                // Time.time is game time advanced by the steps of Until, so this waits over one
                // second of frames.
                Playing.Until(() => Time.time - shown > 1f);
                game.Type(ANCHOR + "PopBattleRushResultMenu(Clone) onCenterButtonClick");
                Playing.Until(() => !Playing.Opened("PopBattleRushResultMenu(Clone)"));
            }
        }

        [Fact]
        public void ASweepOfAStageWonWithFewerThanThreeStarsIsRefused()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Sweeper");
                // Two stars, one short of the three the sweep test above set up.
                gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 1, DailyTimes = 1, TotalTimes = 1, WinTimes = 1, StarLevel = 2 });
                int energy = gamer.PvEData.Energy;
                OpenChapter(game);

                // The rows list the open stages last first: stage 2, then stage 1.
                game.Type("popBattleChapterList(Clone) onDestoryClick 1");
                Playing.Until(() => MessageBox() == LanguageCache.Get("TXT_RUSHNOTENOUGHSTAR"));
                // No sweep menu was created, and neither the energy nor the play count moved.
                Assert.Null(GameObject.Find("battleRushMenuControl(Clone)"));
                Assert.Equal(energy, gamer.PvEData.Energy);
                Assert.Equal(1, gamer.PvEData.CampaignHistoryList.Single().TotalTimes);
            }
        }

        [Fact]
        public void AnEliteStagesDailyCountIsResetForGems()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = EliteGamer(game, 2, 30);
                CampaignSource elite = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(101);
                // A DailyTimes equal to DailyMaxNumber means today's runs are used up, which is
                // when the row shows its reset button.
                CampaignHistory history = new CampaignHistory { CampaignID = elite.CampaignID, DailyTimes = elite.DailyMaxNumber, TotalTimes = elite.DailyMaxNumber, WinTimes = 1, StarLevel = 2 };
                gamer.PvEData.CampaignHistoryList.Add(history);
                OpenChapter(game, "onEliteClick 1-1");

                // The day's count used: the row shows its reset button, a VIP 2 gamer's one reset a day.
                UIRefrence row = GameObject.Find("popBattleChapterList(Clone)").GetComponent<PopBattleChapterList>().listGrid.transform.GetChild(0).GetComponent<UIRefrence>();
                // In the row's UIRefrence, objs[20] is the reset button, and objs[3] and objs[22]
                // are the labels read below.
                Assert.True(row.objs[20].activeSelf);
                game.Type("popBattleChapterList(Clone) onResetClick 0");
                // The reset is confirmed in the resource-buy popup with onUseClick.
                Playing.Until(() => Playing.Opened("PopMainResourceBuy(Clone)"));
                game.Type(ANCHOR + "PopMainResourceBuy(Clone) onUseClick");
                // The row's label shows DailyMaxNumber again once the reset has reached the
                // client.
                Playing.Until(() => row.objs[3].GetComponent<UILabel>().text == elite.DailyMaxNumber.ToString());
                // A first reset costs GetEliteCampaignResetCost(0), which the calculation tests
                // put at 20, leaving 10 of the 30 gems.
                Assert.Equal(30 - Calculation.Instance().GetEliteCampaignResetCost(0), gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(gamer.ValueList.Get(GameValueType.RMB), LocalCache.Gamer.RMB);
                // history is the same object added to the server's list above, so its DailyTimes
                // is read directly.
                Assert.Equal(0, history.DailyTimes);
                Assert.Equal("1", row.objs[22].GetComponent<UILabel>().text);
                Assert.False(row.objs[20].activeSelf);
            }
        }

        [Fact]
        public void AResetWithTooFewGemsShowsTheShortOfGemsPrompt()
        {
            using (Playing game = new Playing())
            {
                // Gems one short of the first reset's cost.
                Gamer gamer = EliteGamer(game, 2, Calculation.Instance().GetEliteCampaignResetCost(0) - 1);
                CampaignSource elite = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(101);
                // No StarLevel is set here, and the used-up daily count alone brings up the reset.
                gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = elite.CampaignID, DailyTimes = elite.DailyMaxNumber, TotalTimes = elite.DailyMaxNumber, WinTimes = 1 });
                OpenChapter(game, "onEliteClick 1-1");

                game.Type("popBattleChapterList(Clone) onResetClick 0");
                Playing.Until(() => Playing.Opened("PopMainResourceBuy(Clone)"));
                game.Type(ANCHOR + "PopMainResourceBuy(Clone) onUseClick");
                // The prompt is the localized name of the RMB value followed by the
                // not-enough-resource text.
                Playing.Until(() => MessageBox() == LanguageCache.Get(GameValueType.RMB.ToString()) + model.TxtConstants.TXT_NOT_ENGOUGH_RESOURCE);
                // Another second of frames passes before the counts are read, so a late change
                // would show.
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Assert.Equal(elite.DailyMaxNumber, gamer.PvEData.CampaignHistoryList.Single(h => h.CampaignID == elite.CampaignID).DailyTimes);
                Assert.Equal(0, gamer.PvEData.CampaignHistoryList.Single(h => h.CampaignID == elite.CampaignID).DailyResetTimes);
            }
        }

        [Fact]
        public void ALostFightIsRevivedForGemsAndGoesOnToTheWin()
        {
            using (Playing game = new Playing())
            {
                // VIP 5: one gem revive a day.
                Gamer gamer = EliteGamer(game, 5, 60);
                UIBattleLoseDialog lose = LoseTheEliteStage(game);
                // The lose dialog's gem revive label reads 1/1 for this VIP 5 gamer.
                Assert.Equal("1/1", lose.revivalRmbNum.text);

                // The heroes come back at full HP with the time anew, and the boss the first round wore down falls.
                game.Type("loseDialog(Clone) RMBMakeSure");
                Playing.Until(() => GameObject.Find("winDialog(Clone)") != null
                    && !GameObject.Find("winDialog(Clone)").GetComponent<UIBattleWin>().isPlaying, BATTLE_FRAME);
                // Exactly one REVIVE_COST is taken from the 60 gems.
                Assert.Equal(60 - COTK.Models.BattleConstants.REVIVE_COST, gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(1, gamer.PvEData.DailyReviveTimes);
                // A win after a revive is worth one star.
                Assert.Equal(1, gamer.PvEData.CampaignHistoryList.Single(h => h.CampaignID == 101).StarLevel);

                game.Type("winDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("FarmMenuControl") != null
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                // The village's gem label is waited on until it shows the server's gems after the
                // revive.
                Playing.Until(() => village.labelGem.text == gamer.ValueList.Get(GameValueType.RMB).ToString());
            }
        }

        [Fact]
        public void ARevivePastTheGemsIsRefusedWithTheCodesPrompt()
        {
            using (Playing game = new Playing())
            {
                // Gems one short of a revive.
                Gamer gamer = EliteGamer(game, 5, COTK.Models.BattleConstants.REVIVE_COST - 1);
                LoseTheEliteStage(game);

                game.Type("loseDialog(Clone) RMBMakeSure");
                Playing.Until(() => MessageBox() == model.TxtConstants.TXT_NOTENOUGHRMB);
                // Thirty battle frames pass before the counts are read, so a revive carried out
                // late would show.
                for (int i = 0; i < 30; i++) Engine.Step(BATTLE_FRAME);
                // The client's battle data records no gem revive, and at the server both the gems
                // and the day's revive count are unchanged.
                Assert.Equal(0, LocalCache.battleData.rmbReviveTimes);
                Assert.Equal(COTK.Models.BattleConstants.REVIVE_COST - 1, gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(0, gamer.PvEData.DailyReviveTimes);
            }
        }
    }
}
