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

        static bool Opened(string window)
        {
            GameObject found = GameObject.Find(window);
            return found != null && found.GetComponent<UIComponent>().isOpenedUI();
        }

        [Fact]
        public void AStageEnteredFromTheChapterListIsFoughtInTheArenaAndItsResultPaidOut()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                // The loading screen has gone: the main city's windows and pools are made.
                Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int energy = gamer.PvEData.Energy;
                int money = gamer.ValueList.Get(GameValueType.Money);
                CampaignSource stage = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(1);

                game.Type("UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel onBattleClick");
                Playing.Until(() => Opened("UIBattleMenuMap(Clone)"));
                game.Type("UIBattleMenuMap(Clone) onBattleClick 1-1");
                Playing.Until(() => Opened("popBattleChapterList(Clone)"));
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
    }
}
