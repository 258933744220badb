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
            Playing.Until(() => Playing.Opened(ANCHOR + "UITowerDifficultMenu(Clone)"));
            game.Type(ANCHOR + "UITowerDifficultMenu(Clone) onEnterClick");
            Playing.Until(() => Playing.Opened(ANCHOR + "UITowerThemeMenu(Clone)"));
            UITowerThemeMenu theme = GameObject.Find(ANCHOR + "UITowerThemeMenu(Clone)").GetComponent<UITowerThemeMenu>();
            Playing.Until(() => theme.btnStop.activeSelf);
            game.Type(ANCHOR + "UITowerThemeMenu(Clone) onStopClick");
            Playing.Until(() => theme.btnGo.activeSelf);
            game.Type(ANCHOR + "UITowerThemeMenu(Clone) onGoClick");
            Playing.Until(() => Playing.Opened(ANCHOR + "UITowerLevelMenu(Clone)"));
        }

        static string Box()
        {
            GameObject box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)");
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : null;
        }

        static string Tip()
        {
            GameObject tip = GameObject.Find(ANCHOR + "messageTips(Clone)");
            return tip != null ? tip.GetComponent<MessageTip>().label.text : null;
        }

        /// <summary>The floor's rival shown in its brief, then its challenge: the ARENA scene.</summary>
        static void Challenge(Playing game, BattleGamer rival)
        {
            game.Type(ANCHOR + "UITowerLevelMenu(Clone) onLevelClick");
            Playing.Until(() => Playing.Opened(ANCHOR + "PopTowerBriefMenu(Clone)")
                && GameObject.Find(ANCHOR + "PopTowerBriefMenu(Clone)").GetComponent<PopTowerBriefMenu>().LabelName.text == rival.Name);
            game.Type(ANCHOR + "PopTowerBriefMenu(Clone) onChallengeClick");
            Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA && GameObject.Find("SceneSwitcher(Clone)") == null);
        }

        [Fact]
        public void AChosenTowersFirstFloorIsWonInTheArenaItsChestOpenedOnceAndTheSecondFoughtWithTheHPItLeft()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = OpenTower(game);
                ChooseEasy(game);
                Assert.Equal(TowerDifficulty.Easy, gamer.TowerData.Difficulty);
                Assert.Equal(gamer.TowerData.TowerID, LocalCache.Gamer.TowerData.TowerID);

                Challenge(game, gamer.TowerData.BattleGamerList[0]);
                Playing.Until(() => GameObject.Find("legendWinDialog(Clone)") != null, BATTLE_FRAME, 60);
                Assert.Equal(1, gamer.TowerData.CurrentFloor);
                // The heroes keep the HP the floor left them (-1 is full HP).
                Assert.Contains(gamer.TowerData.BattleHeroList, h => h.HP >= 0);
                var left = gamer.TowerData.BattleHeroList.ToDictionary(h => h.HeroID, h => h.HP);

                // Back in the main city, the tower's floors open again: the first won, its chest to open.
                game.Type("legendWinDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && Playing.Opened(ANCHOR + "UITowerLevelMenu(Clone)"));
                Assert.Equal(1, LocalCache.Gamer.TowerData.CurrentFloor);

                int money = gamer.ValueList.Get(GameValueType.Money);
                game.Type(ANCHOR + "UITowerLevelMenu(Clone) onBoxClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIRewardBox(Clone)") != null);
                TowerFloorData floor = gamer.TowerData.Data.TowerDataList.Single(d => d.Difficulty == TowerDifficulty.Easy);
                Assert.Equal(money + floor.MoneyList[0], gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(floor.TokenList[0], gamer.ValueList.Get(GameValueType.TowerToken));
                Assert.Equal(1, LocalCache.Gamer.TowerData.CurrentRewardFloor);
                game.Type(ANCHOR + "UIRewardBox(Clone) onCenterButtonClick");

                // The chest again: refused, nothing paid.
                game.Type(ANCHOR + "UITowerLevelMenu(Clone) onBoxClick");
                Playing.Until(() => Box() != null);
                Assert.Equal(1, gamer.TowerData.CurrentRewardFloor);
                Assert.Equal(money + floor.MoneyList[0], gamer.ValueList.Get(GameValueType.Money));
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");

                Challenge(game, gamer.TowerData.BattleGamerList[1]);
                Assert.Equal(left, LocalCache.battleData.towerHeroes.ToDictionary(h => h.HeroID, h => h.HP));
            }
        }

        [Fact]
        public void AResetStartsTheTowerAgainOnceADay()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = OpenTower(game);
                ChooseEasy(game);

                // Chests not opened yet: the game asks first.
                game.Type(ANCHOR + "UITowerLevelMenu(Clone) onResetClick");
                Playing.Until(() => Box() == model.TxtConstants.TXT_TOWERNOTFINISH);
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");
                // The difficulties again, with no reset left today.
                Playing.Until(() => Playing.Opened(ANCHOR + "UITowerDifficultMenu(Clone)")
                    && GameObject.Find(ANCHOR + "UITowerDifficultMenu(Clone)").GetComponent<UITowerDifficultMenu>().labelResetNum.text == "0");
                Assert.False(gamer.TowerData.HasInit);
                Assert.Equal(1, LocalCache.Gamer.TowerData.DailyResetTimes);

                // A VIP 0 gamer has one reset a day: the next is refused before it is sent.
                ChooseEasy(game);
                game.Type(ANCHOR + "UITowerLevelMenu(Clone) onResetClick");
                Playing.Until(() => Box() == model.TxtConstants.TXT_TOWERNOTFINISH);
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");
                Playing.Until(() => Tip() == model.TxtConstants.TXT_NOTENOUGHTOWERTIMES);
                Assert.True(gamer.TowerData.HasInit);
                Assert.Equal(1, gamer.TowerData.DailyResetTimes);
            }
        }
    }
}
