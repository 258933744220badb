using CYMEZO.Scene;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What a gamer's next login takes up through the Player's scenes: the tutorial's main step the server keeps, and
    /// the story battle the game archived (bin001.dat) when it was closed during it.
    /// </summary>
    public class ArchiveTests
    {
        [Fact]
        public void TheTutorialStepsCommittedInTheMainCityComeBackWithTheNextLogin()
        {
            string user;
            using (Playing game = new Playing())
            {
                // data/'s tutorial: main steps 1 and 2 pass through in the main city, each committing the next.
                game.EnterMainCity();
                Playing.Until(() => GameServer.World.FindGamer(game.User).ExtraData.LastGuideStep == 3);
                user = game.User;
            }
            using (Playing game = new Playing(user, true))
            {
                game.EnterMainCity();
                Assert.Equal(3, LocalCache.Gamer.tutorialStep);
                Assert.True(GameManager.getInstance().introductionManager.IsMainStepFinished());
            }
        }
    }
}
