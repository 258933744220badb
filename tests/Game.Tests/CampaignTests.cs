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

        const string ANCHOR = "UIRoot/UICamera/Anchor center/";

        internal static bool Opened(string window)
        {
            GameObject found = GameObject.Find(window);
            return found != null && found.GetComponent<UIComponent>().isOpenedUI();
        }

        /// <summary>The main city, its loading screen gone, then the battle map's first chapter and its stage list.</summary>
        internal static void OpenChapter(Playing game)
        {
            game.EnterMainCity();
            Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
            game.Type(ANCHOR + "FarmMenuControl/villagePanel onBattleClick");
            Playing.Until(() => Opened("UIBattleMenuMap(Clone)"));
            game.Type("UIBattleMenuMap(Clone) onBattleClick 1-1");
            Playing.Until(() => Opened("popBattleChapterList(Clone)"));
        }

        internal static string MessageBox()
        {
            GameObject box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)");
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : string.Empty;
        }

        [Fact]
        public void AStageEnteredFromTheChapterListIsFoughtInTheArenaAndItsResultPaidOut()
        {
            using (Playing game = new Playing())
            {
                OpenChapter(game);
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int energy = gamer.PvEData.Energy;
                int money = gamer.ValueList.Get(GameValueType.Money);
                CampaignSource stage = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1);

                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => Opened("UIFormationMenu(Clone)"));
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                Assert.Equal(energy - stage.CostEnergy, gamer.PvEData.Energy);

                // The first wave's boss falls and the next wave is called in; the last one's fall wins the stage.
                Playing.Until(() => GameObject.Find("Main Camera/arenaUI/nextObj") != null, BATTLE_FRAME);
                game.Type("Main Camera/arenaUI Next");
                Playing.Until(() => GameObject.Find("winDialog(Clone)") != null
                    && !GameObject.Find("winDialog(Clone)").GetComponent<UIBattleWin>().isPlaying, BATTLE_FRAME);
                CampaignHistory history = gamer.PvEData.CampaignHistoryList.Single(h => h.CampaignID == stage.CampaignID);
                Assert.Equal(1, history.WinTimes);
                Assert.Equal(3, history.StarLevel);
                Assert.Equal(money + stage.RewardList.Single(v => v.Type == GameValueType.Money).Value, gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(Calculation.Instance().GetCampaignRewardExp(stage), gamer.CoreData.Exp);

                game.Type("winDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("FarmMenuControl") != null
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Playing.Until(() => village.labelSilver.text == gamer.ValueList.Get(GameValueType.Money).ToString());
                Assert.Equal(gamer.PvEData.Energy + "/" + LocalCache.Gamer.MaxEnergy, village.labelPhysicalPower.text);
                Assert.Equal(3, LocalCache.Gamer.CampaignHistoryList.Single(h => h.CampaignID == stage.CampaignID).StarLevel);

                // The main city opens the chapter list where the player left it; closing it and the map shows the city again.
                Playing.Until(() => Opened("popBattleChapterList(Clone)"));
                game.Type("popBattleChapterList(Clone) onCloseClick");
                game.Type("UIBattleMenuPanel(Clone) onCloseClick");
                Playing.Until(() => GameObject.Find("battleMenuControl(Clone)") == null);
            }
        }

        [Fact]
        public void EnteringWithTooLittleEnergyShowsTheEnergyPromptAndNoBattle()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Tired");
                gamer.PvEData.Energy = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1).CostEnergy - 1;
                OpenChapter(game);

                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => Opened("UIFormationMenu(Clone)"));
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => MessageBox() == model.TxtConstants.TXT_NOT_ENOUGH_ENERGY);
                for (int i = 0; i < 30; i++) Engine.Step(0.033f);
                Assert.Equal((int)SceneType.FARM, Application.loadedLevel);
                Assert.Null(gamer.CurrentBattleInfo);
                Assert.Empty(gamer.PvEData.CampaignHistoryList);
            }
        }

        [Fact]
        public void ASweepOfAStageWonWithFewerThanThreeStarsIsRefused()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Sweeper");
                gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 1, DailyTimes = 1, TotalTimes = 1, WinTimes = 1, StarLevel = 2 });
                int energy = gamer.PvEData.Energy;
                OpenChapter(game);

                // The rows list the open stages last first: stage 2, then stage 1.
                game.Type("popBattleChapterList(Clone) onDestoryClick 1");
                Playing.Until(() => MessageBox() == LanguageCache.Get("TXT_RUSHNOTENOUGHSTAR"));
                Assert.Null(GameObject.Find("battleRushMenuControl(Clone)"));
                Assert.Equal(energy, gamer.PvEData.Energy);
                Assert.Equal(1, gamer.PvEData.CampaignHistoryList.Single().TotalTimes);
            }
        }
    }
}
