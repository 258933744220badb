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
            string rivalUser = "arena-rival-" + Guid.NewGuid().ToString("N");
            Gamer rival = ArenaGamer(rivalUser, "Rival");
            Guid challenger;
            int rank, rivalRank;
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Challenger");
                challenger = gamer.GamerID;
                // Three strong heroes, one a lane (formation 1's slots 1, 3 and 7): the rival's lone hero holds one lane at most.
                FormationGroup group = gamer.PvEData.FormationGroupList.Single();
                group.HeroList.Clear();
                foreach (int slot in new[] { 1, 3, 7 })
                {
                    Hero hero = new Hero { UniqueID = Guid.NewGuid(), HeroID = 102, Level = 30, Rank = 1 };
                    gamer.PvEData.HeroList.Add(hero);
                    group.HeroList.Add(new FormationHero(slot) { HeroUniqueID = hero.UniqueID, IsLeader = slot == 1 });
                }
                game.EnterMainCity();

                game.Type(VILLAGE + " onArenaClick");
                Playing.Until(() => Opened(ANCHOR + "PopArenaFreeMenu(Clone)"));
                rank = LocalCache.Gamer.ArenaRank;
                Assert.True(rank > 0);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                Assert.Equal(1, gamer.ArenaData.DailyChallengeTimes);
                Assert.Contains(LocalCache.Gamer.ArenaOpponentList, o => o.GamerID == rival.GamerID);
                rivalRank = LocalCache.Gamer.ArenaOpponentList.Single(o => o.GamerID == rival.GamerID).Rank;
                Assert.True(rivalRank < rank);

                // The rival's card, its pop-up's challenge button, the formation's go.
                game.Type(ANCHOR + "UIArenaMenu(Clone) onRivalClick " + rival.GamerID);
                Playing.Until(() => Opened(ANCHOR + "PopArenaRivalMenu(Clone)"));
                game.Type(ANCHOR + "PopArenaRivalMenu(Clone) onChallengeClick");
                Playing.Until(() => Opened(ANCHOR + "UIFormationMenu(Clone)"));
                game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                // The fight runs by itself to its end; the result swaps the two ranks and records the fight on both sides.
                Playing.Until(() => GameObject.Find("jjcWinDialog(Clone)") != null, BATTLE_FRAME, 60);
                Assert.Equal(rivalRank, LocalCache.Gamer.ArenaRank);
                Assert.Equal(rivalRank.ToString(), GameObject.Find("jjcWinDialog(Clone)").GetComponent<UIJJCWin>().rank.text);
                ArenaChallengeHistory fought = LocalCache.Gamer.ArenaChallengeHistoryList.Last();
                Assert.True(fought.HasWin && fought.IsChallenge && fought.TargetID == rival.GamerID);
                Assert.Equal(1, LocalCache.Gamer.ArenaWin);
                // Back in the main city, the arena opens again where the challenge left it (the redirection it set).
                game.Type("jjcWinDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("SceneSwitcher(Clone)") == null
                    && Opened(ANCHOR + "UIArenaMenu(Clone)"));
            }

            // The rival signs in next: it holds the challenger's old rank and the lost fight in its records.
            using (Playing game = new Playing(rivalUser))
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onArenaClick");
                Playing.Until(() => Opened(ANCHOR + "PopArenaFreeMenu(Clone)"));
                Assert.Equal(rank, LocalCache.Gamer.ArenaRank);
                ArenaChallengeHistory fought = LocalCache.Gamer.ArenaChallengeHistoryList.Single();
                Assert.True(!fought.HasWin && !fought.IsChallenge && fought.TargetID == challenger);
            }
        }
    }
}
