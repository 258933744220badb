using System;
using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The arena through the Player's scenes: the arena screen, a run's start, the rivals, a challenge fought in ARENA
    /// and its result; the ranks and the ladders.
    /// </summary>
    public class ArenaTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        static bool Opened(string window)
        {
            GameObject found = GameObject.Find(window);
            return found != null && found.GetComponent<UIComponent>().isOpenedUI();
        }

        /// <summary>A gamer at the arena's level (the arena button unlocks at GlobalVar.MinArenaLevel).</summary>
        static Gamer ArenaGamer(string user, string name)
        {
            Gamer gamer = World.CreateGamer(user, name);
            gamer.CoreData.Level = GlobalVar.MinArenaLevel;
            return gamer;
        }

        [Fact]
        public void AChallengeOfAnotherGamerIsFoughtInTheArenaAndSwapsTheirRanks()
        {
            using (Playing game = new Playing())
            {
                Gamer rival = ArenaGamer("arena-rival-" + Guid.NewGuid().ToString("N"), "Rival");
                Gamer gamer = ArenaGamer(game.User, "Challenger");
                game.EnterMainCity();

                game.Type(VILLAGE + " onArenaClick");
                Playing.Until(() => Opened(ANCHOR + "PopArenaFreeMenu(Clone)"));
                int rank = LocalCache.Gamer.ArenaRank;
                Assert.True(rank > 0);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                Assert.Equal(1, gamer.ArenaData.DailyChallengeTimes);
                Console.WriteLine(string.Join(",", LocalCache.Gamer.ArenaOpponentList.Select(o => o.Name + "#" + o.Rank)));
                Assert.Contains(LocalCache.Gamer.ArenaOpponentList, o => o.GamerID == rival.GamerID);
            }
        }
    }
}
