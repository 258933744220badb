using COTK.Controllers.LineBattle;
using COTK.Models;
using CYMEZO.Scene;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What a gamer's next login takes up through the Player's scenes: the story battle the game archived (bin001.dat)
    /// when it was closed during it.
    /// </summary>
    public class ArchiveTests
    {
        [Fact]
        public void AStoryBattleLeftByClosingTheGameIsResumedByTheSameGamersNextLoginOnly()
        {
            string user;
            // A stage entered; the game is closed once the battle runs.
            using (Playing game = new Playing())
            {
                CampaignTests.OpenChapter(game);
                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => Playing.Opened("UIFormationMenu(Clone)"));
                BattleManager before = GameManager.getInstance().battleManager;
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA && GameManager.getInstance().battleManager != before
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                user = game.User;
            }
            // Another gamer on the same device goes to the main city.
            using (Playing game = new Playing(null, true))
            {
                game.EnterMainCity();
            }
            using (Playing game = new Playing(user, true))
            {
                BattleManager before = GameManager.getInstance().battleManager;
                Engine.PressKey(KeyCode.Return);
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA && GameManager.getInstance().battleManager != before
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                Assert.Equal(BattleMode.BATTLE_NEWSTORY, LocalCache.battleData.battleType);
                Assert.Equal(LocalCache.Gamer.GamerID, LocalCache.battleData.playerID);
            }
        }
    }
}
