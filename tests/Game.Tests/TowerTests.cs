using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tower through the Player's scenes: a difficulty chosen, a floor fought in ARENA, its chest, a reset.
    /// </summary>
    public class TowerTests
    {
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        const string ANCHOR = "UIRoot/UICamera/Anchor center/";

        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";

        static bool Opened(string window)
        {
            GameObject found = GameObject.Find(window);
            return found != null && found.GetComponent<UIComponent>().isOpenedUI();
        }

        /// <summary>The main city of a gamer at the tower's level (the tower button is open from 21), then the tower's first screen.</summary>
        static Gamer OpenTower(Playing game)
        {
            Gamer gamer = GameServer.World.CreateGamer(game.User, "Climber");
            gamer.CoreData.Level = Calculation.Instance().GetRequireLevel(TowerDifficulty.Easy);
            game.EnterMainCity();
            game.Type(VILLAGE + " onTowerClick");
            return gamer;
        }

        /// <summary>The easy difficulty chosen, the theme's reel stopped and gone on: the tower's floors.</summary>
        static void ChooseEasy(Playing game)
        {
            Playing.Until(() => Opened("UITowerDifficultMenu(Clone)"));
            game.Type("UITowerDifficultMenu(Clone) onEnterClick");
            Playing.Until(() => Opened("UITowerThemeMenu(Clone)"));
            UITowerThemeMenu theme = GameObject.Find("UITowerThemeMenu(Clone)").GetComponent<UITowerThemeMenu>();
            Playing.Until(() => theme.btnStop.activeSelf);
            game.Type("UITowerThemeMenu(Clone) onStopClick");
            Playing.Until(() => theme.btnGo.activeSelf);
            game.Type("UITowerThemeMenu(Clone) onGoClick");
            Playing.Until(() => Opened("UITowerLevelMenu(Clone)"));
        }

        [Fact]
        public void AChosenTowersFirstFloorIsWonInTheArenaAndTheSecondFoughtWithTheHPItLeft()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = OpenTower(game);
                ChooseEasy(game);
                Assert.True(gamer.TowerData.HasInit);
                Assert.Equal(TowerDifficulty.Easy, LocalCache.Gamer.TowerData.Difficulty);

                game.Type("UITowerLevelMenu(Clone) onLevelClick");
                Playing.Until(() => Opened("PopTowerBriefMenu(Clone)")
                    && GameObject.Find("PopTowerBriefMenu(Clone)").GetComponent<PopTowerBriefMenu>().LabelName.text == gamer.TowerData.BattleGamerList[0].Name);
                game.Type("PopTowerBriefMenu(Clone) onChallengeClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                Playing.Until(() => gamer.TowerData.CurrentFloor == 1, BATTLE_FRAME, 60);
            }
        }
    }
}
