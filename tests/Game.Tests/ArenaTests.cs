/*
 * Drives the arena through scripted taps, each a typed object path, handler name and arguments,
 * and uses Playing.Until to wait for a scene, a dialog or the client cache to reach the expected
 * state. Gamers are built directly in World before their session enters the main city, so the
 * client loads them as prepared. OpenArena, Fight and MessageBox chain the shared steps: the main
 * city, the arena's start pop-up, a lost challenge up to its dialog, and the text of the open
 * message box. Most tests check both the server-side Gamer and LocalCache, and some sign in again
 * or add further gamers to see ranks and records from the other side.
 */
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
        /// <summary>
        /// GameObject.Find takes the full hierarchy path, so every menu and pop-up below is looked
        /// up under this centre anchor; an object placed elsewhere would not be found.
        /// </summary>
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        /// <summary>
        /// The main city's panel; its onArenaClick and onArenaRankClick handlers are the entry
        /// points the tests type into.
        /// </summary>
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        /// <summary>A gamer at the arena's level (the arena button unlocks at GlobalVar.MinArenaLevel).</summary>
        static Gamer ArenaGamer(string user, string name)
        {
            Gamer gamer = World.CreateGamer(user, name);
            // Raised straight to the arena's minimum level; any lower and the arena would stay
            // locked for this gamer.
            gamer.CoreData.Level = GlobalVar.MinArenaLevel;
            return gamer;
        }

        /// <summary>
        /// Three strong heroes in formation group 1 and in the defence group, one a lane (formation 1's slots 1, 3 and
        /// 7): a new gamer's lone fighting hero holds one lane at most, so these win the lanes' flags.
        /// </summary>
        static void Strong(Gamer gamer)
        {
            // Clears every group first, so the three heroes added below are the only members of
            // group 1 and of the defence group.
            gamer.PvEData.FormationGroupList.ForEach(g => g.HeroList.Clear());
            foreach (int slot in new[] { 1, 3, 7 })
            {
                // A fresh UniqueID per hero, since the formation entries point at heroes only
                // through HeroUniqueID.
                Hero hero = new Hero { UniqueID = Guid.NewGuid(), HeroID = 102, Level = 30, Rank = 1 };
                gamer.PvEData.HeroList.Add(hero);
                // Adds the same hero at the same slot in every group, so all groups stay
                // identical; only the slot 1 hero is marked leader, giving one leader across the
                // three.
                gamer.PvEData.FormationGroupList.ForEach(g => g.HeroList.Add(new FormationHero(slot) { HeroUniqueID = hero.UniqueID, IsLeader = slot == 1 }));
            }
        }

        /// <summary>The text of the message box open last, or empty.</summary>
        static string MessageBox()
        {
            // Find returns null while no box is open, and the empty string returned then lets
            // callers poll until the expected text appears.
            GameObject box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)");
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : string.Empty;
        }

        /// <summary>A rival's card, its pop-up's challenge button, the formation's go: a fight lost, to its dialog.</summary>
        static void Fight(Playing game, Guid rival)
        {
            // The rival is passed by its GamerID as the handler's argument.
            game.Type(ANCHOR + "UIArenaMenu(Clone) onRivalClick " + rival);
            Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRivalMenu(Clone)"));
            game.Type(ANCHOR + "PopArenaRivalMenu(Clone) onChallengeClick");
            Playing.Until(() => Playing.Opened(ANCHOR + "UIFormationMenu(Clone)"));
            game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");
            // Steps the fight with BATTLE_FRAME and waits only for the lose dialog, so it suits
            // only a rival strong enough to win; a win brings up jjcWinDialog, which this wait
            // does not look for.
            Playing.Until(() => GameObject.Find("jjcLoseDialog(Clone)") != null, BATTLE_FRAME, 60);
        }

        /// <summary>The main city, then the arena open at its start pop-up (no run going).</summary>
        static void OpenArena(Playing game)
        {
            game.EnterMainCity();
            game.Type(VILLAGE + " onArenaClick");
            // Waiting for the free start pop-up assumes no run is going; with a finished run the
            // arena opens its reward menu instead, as the reward test shows.
            Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaFreeMenu(Clone)"));
        }

        [Fact]
        public void AChallengeOfAnotherGamerIsFoughtInTheArenaAndSwapsTheirRanks()
        {
            // A Guid in the user name gives each run its own rival, so gamers from earlier runs
            // never match.
            string rivalUser = "arena-rival-" + Guid.NewGuid().ToString("N");
            Gamer rival = ArenaGamer(rivalUser, "Rival");
            Guid challenger;
            int rank, rivalRank;
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Challenger");
                challenger = gamer.GamerID;
                Strong(gamer);
                OpenArena(game);
                // Read once the arena is open and the cache holds the rank; it is compared with
                // the rival's after the fight and again from the rival's session.
                rank = LocalCache.Gamer.ArenaRank;
                Assert.True(rank > 0);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                // The opponent list fills only when the start's reply arrives; by then the server
                // counts one challenge used today.
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                Assert.Equal(1, gamer.ArenaData.DailyChallengeTimes);
                Assert.Contains(LocalCache.Gamer.ArenaOpponentList, o => o.GamerID == rival.GamerID);
                // A smaller number is the higher rank, so the rival must sit above the challenger
                // for a win to swap the two.
                rivalRank = LocalCache.Gamer.ArenaOpponentList.Single(o => o.GamerID == rival.GamerID).Rank;
                Assert.True(rivalRank < rank);

                // The rival's card, its pop-up's challenge button, the formation's go.
                game.Type(ANCHOR + "UIArenaMenu(Clone) onRivalClick " + rival.GamerID);
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRivalMenu(Clone)"));
                game.Type(ANCHOR + "PopArenaRivalMenu(Clone) onChallengeClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "UIFormationMenu(Clone)"));
                game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");
                // Waits for the ARENA scene before stepping the fight, so the battle frames are
                // spent in the fight itself.
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                // The fight runs by itself to its end; the result swaps the two ranks and records the fight on both sides.
                Playing.Until(() => GameObject.Find("jjcWinDialog(Clone)") != null, BATTLE_FRAME, 60);
                // The challenger takes the rival's old rank: from 12 against a rival at 9, it ends
                // at 9, and the win dialog prints 9.
                Assert.Equal(rivalRank, LocalCache.Gamer.ArenaRank);
                Assert.Equal(rivalRank.ToString(), GameObject.Find("jjcWinDialog(Clone)").GetComponent<UIJJCWin>().rank.text);
                // The newest record is the last one in the history list.
                ArenaChallengeHistory fought = LocalCache.Gamer.ArenaChallengeHistoryList.Last();
                Assert.True(fought.HasWin && fought.IsChallenge && fought.TargetID == rival.GamerID);
                Assert.Equal(1, LocalCache.Gamer.ArenaWin);
                // Back in the main city, the arena opens again where the challenge left it (the redirection it set).
                game.Type("jjcWinDialog(Clone) MakeSure");
                // The scene switcher must be gone as well as the FARM scene loaded, or the arena
                // menu could be looked for during the transition.
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("SceneSwitcher(Clone)") == null
                    && Playing.Opened(ANCHOR + "UIArenaMenu(Clone)"));
            }

            // The rival signs in next: it holds the challenger's old rank and the lost fight in its records.
            using (Playing game = new Playing(rivalUser))
            {
                OpenArena(game);
                Assert.Equal(rank, LocalCache.Gamer.ArenaRank);
                // Single also proves the rival holds exactly one record: this defence.
                ArenaChallengeHistory fought = LocalCache.Gamer.ArenaChallengeHistoryList.Single();
                Assert.True(!fought.HasWin && !fought.IsChallenge && fought.TargetID == challenger);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onRecordClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRecordkList(Clone)"));
                // The records pop-up's object name is spelt as it is instantiated, with "Recordk".
                PopArenaRecordMenu records = GameObject.Find(ANCHOR + "PopArenaRecordkList(Clone)").GetComponent<PopArenaRecordMenu>();
                // The first row's second referenced object is the label with the opponent's name,
                // here the challenger's.
                Assert.Equal("Challenger", records.listRoot.transform.GetChild(0).GetComponent<UIRefrence>().objs[1].GetComponent<UILabel>().text);

                // Beaten while online, in a run: a gamer made next, just below, wins over it. The record comes at once,
                // and the arena opened again (its rivals kept, nothing asked) shows the new rank.
                game.Type(ANCHOR + "PopArenaRecordkList(Clone) onCloseClick");
                // The rival starts its own run, so it is in a run while the third gamer challenges
                // it.
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                // A third gamer that talks to the server by raw messages, with no client scenes.
                ChatTests.Other third = new ChatTests.Other();
                third.Gamer.CoreData.Level = GlobalVar.MinArenaLevel;
                third.Send(MessageCode.StartArena, false);
                // The rival is picked by its Index in the third gamer's own opponent list, so the
                // rival must have been drawn there.
                third.Send(MessageCode.Challenge, 1, third.Gamer.ArenaData.OpponentList.Single(o => o.TargetID == rival.GamerID).Index);
                // The result names the battle the Challenge opened on the server through
                // CurrentBattleInfo's UniqueID, so it settles that fight.
                BattleResult won = new BattleResult { BattleID = third.Gamer.CurrentBattleInfo.UniqueID, ResultStatus = BattleResultStatus.Win };
                third.Send(MessageCode.InformResult, DrasaNia.Framework.SerializationHelper.Serialize(won));
                // The history grows from one record to two while the rival stays signed in,
                // showing the record is pushed to it.
                Playing.Until(() => LocalCache.Gamer.ArenaChallengeHistoryList.Count == 2);
                game.Type(ANCHOR + "UIArenaMenu(Clone) onCloseClick");
                game.Type(VILLAGE + " onArenaClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "UIArenaMenu(Clone)"));
                UIArenaMenu arena = GameObject.Find(ANCHOR + "UIArenaMenu(Clone)").GetComponent<UIArenaMenu>();
                // The rank label is empty until the arena's data arrives, so the check waits for
                // text first.
                Playing.Until(() => arena.LabelRank.text != string.Empty);
                // The third gamer, just below, takes the rival's place, pushing the rival one
                // down: from rank to rank + 1.
                Assert.Equal((rank + 1).ToString(), arena.LabelRank.text);
            }
        }

        [Fact]
        public void TheDefenceFormationSetFromTheArenasButtonShowsInItsPowerAndRow()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Defender");
                // A third hero, out of the formations.
                Hero third = new Hero { UniqueID = Guid.NewGuid(), HeroID = 101, Level = 30, Rank = 1 };
                // The third hero goes into the hero list only, so group 1 and the defence row
                // still hold two heroes.
                gamer.PvEData.HeroList.Add(third);
                OpenArena(game);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                UIArenaMenu arena = GameObject.Find(ANCHOR + "UIArenaMenu(Clone)").GetComponent<UIArenaMenu>();
                // A new gamer defends with its group 1's heroes.
                Playing.Until(() => arena.GridFormation.transform.childCount == 2);

                // The third hero in slot 4 of the defence formation, saved.
                game.Type(ANCHOR + "UIArenaMenu(Clone) onFormationClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "UIFormationMenu(Clone)"));
                // Opens the hero picker for slot 4 of the defence formation.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onEmptyClick 4");
                // The picker lists the heroes (not the exp ones), the formation's first: cell1 is the third hero.
                Playing.Until(() => GameObject.Find(ANCHOR + "heroList(Clone)/cell1") != null);
                game.Type(ANCHOR + "heroList(Clone)/cell1 onClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "UIFormationMenu(Clone)"));
                // Opened from the arena's formation button, go saves the defence group rather than
                // starting a fight.
                game.Type(ANCHOR + "UIFormationMenu(Clone) onGoClick");

                FormationGroup defense = null;
                // Assigned inside the lambda so the group found on the last poll is kept for the
                // check below; three heroes means the pick was saved.
                Playing.Until(() => (defense = gamer.PvEData.FormationGroupList.Find(g => g.Group == World.DEFENSE_GROUP)).HeroList.Count == 3);
                // Group 1 keeps its two heroes: changing the defence formation leaves it as it
                // was.
                Assert.Equal(2, gamer.PvEData.FormationGroupList.Find(g => g.Group == 1).HeroList.Count);
                // The expected power sums every hero the gamer holds, worked out the same way the
                // client does.
                string power = gamer.PvEData.HeroList.Sum(h => Calculation.Instance().CalculateHeroPower(h)).ToString();
                Playing.Until(() => arena.LabelPower.text == power && arena.GridFormation.transform.childCount == 3);
                Assert.Contains(defense.HeroList, f => f.HeroUniqueID == third.UniqueID);
            }
        }

        [Fact]
        public void WithTheDaysFreeStartUsedAStartIsBoughtWithGems()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Buyer");
                // Marks today's free starts all used, the allowance being looked up for 0, so the
                // next start must be bought.
                gamer.ArenaData.DailyChallengeTimes = Calculation.Instance().GetArenaFreeChallengeTimes(0);
                gamer.ValueList.Change(GameValueType.RMB, 100);
                // The price of the first bought start, looked up for 0 purchases so far.
                int cost = Calculation.Instance().GetArenaBuyCost(0);
                OpenArena(game);

                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                // With no free start left, start opens the buy pop-up instead of drawing rivals.
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaBuyTimes(Clone)"));
                game.Type(ANCHOR + "PopArenaBuyTimes(Clone) onUseClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                Assert.Equal(100 - cost, gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(100 - cost, LocalCache.Gamer.RMB);
                // One purchase is counted for today once the bought start has drawn rivals.
                Assert.Equal(1, LocalCache.Gamer.ArenaDailyBuyTime);
            }
        }

        [Fact]
        public void NoStartIsLeftOnceTheDaysFreeAndBoughtStartsAreUsed()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Spent");
                // With the free starts and the day's purchases both used up, no start can be had.
                gamer.ArenaData.DailyChallengeTimes = Calculation.Instance().GetArenaFreeChallengeTimes(0);
                gamer.ArenaData.DailyBuyTimes = Calculation.Instance().GetArenaDailyBuyTimes(0);
                gamer.ValueList.Change(GameValueType.RMB, 1000);
                OpenArena(game);

                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaBuyTimes(Clone)"));
                game.Type(ANCHOR + "PopArenaBuyTimes(Clone) onUseClick");
                // The refusal comes back as a message box with the TXT_FULLTIMES text.
                Playing.Until(() => MessageBox() == LanguageCache.Get("TXT_FULLTIMES"));
                Assert.Empty(gamer.ArenaData.OpponentList);
                // No rivals were drawn and the 1000 gems are untouched, so nothing was charged for
                // the refusal.
                Assert.Equal(1000, gamer.ValueList.Get(GameValueType.RMB));
            }
        }

        [Fact]
        public void TheRivalsAreDrawnAgainForGems()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Refresher");
                gamer.ValueList.Change(GameValueType.RMB, 100);
                OpenArena(game);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                // Holds the list object itself, for comparison after the refresh.
                var drawn = LocalCache.Gamer.ArenaOpponentList;

                game.Type(ANCHOR + "UIArenaMenu(Clone) onRefreshClick");
                // Compares the list objects, not their contents, so the wait ends when a new list
                // arrives even if it names the same gamers.
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList != drawn);
                // 100 gems before and 50 after: the refresh cost 50.
                Assert.Equal(50, gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(50, LocalCache.Gamer.RMB);
                // The cached rivals match the server's, in the same order.
                Assert.Equal(gamer.ArenaData.OpponentList.Select(o => o.TargetID), LocalCache.Gamer.ArenaOpponentList.Select(o => o.GamerID));
            }
        }

        [Fact]
        public void AChallengeLostHoldsTheNextBackTillItsCooldownIsCleanedForGems()
        {
            string rivalUser = "arena-strong-" + Guid.NewGuid().ToString("N");
            Gamer rival = ArenaGamer(rivalUser, "Strong");
            // A rival with three strong heroes, so the new gamer's single hero loses the fight.
            Strong(rival);
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Weak");
                gamer.ValueList.Change(GameValueType.RMB, 100);
                OpenArena(game);
                game.Type(ANCHOR + "PopArenaFreeMenu(Clone) onStartClick");
                Playing.Until(() => LocalCache.Gamer.ArenaOpponentList.Count > 0);
                Fight(game, rival.GamerID);
                Assert.Equal(1, LocalCache.Gamer.ArenaLose);
                // A lost fight sets the next challenge time in the future, by the server's clock.
                Assert.True(LocalCache.Gamer.ArenaNextChallengeTime > LocalCache.Server.ServerTime);
                game.Type("jjcLoseDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("SceneSwitcher(Clone)") == null
                    && Playing.Opened(ANCHOR + "UIArenaMenu(Clone)"));

                // In the cooldown a challenge is refused.
                game.Type(ANCHOR + "UIArenaMenu(Clone) onRivalClick " + rival.GamerID);
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRivalMenu(Clone)"));
                game.Type(ANCHOR + "PopArenaRivalMenu(Clone) onChallengeClick");
                // Inside the cooldown the challenge is refused with the TXT_ARENACDNOTENTER
                // message.
                Playing.Until(() => MessageBox() == LanguageCache.Get("TXT_ARENACDNOTENTER"));
                // The refusal opens no battle on the server.
                Assert.Null(gamer.CurrentBattleInfo);

                // Closes the message box and the rival pop-up so the arena menu can take the
                // cooldown tap.
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onCenterButtonClick");
                game.Type(ANCHOR + "PopArenaRivalMenu(Clone) onCloseClick");
                game.Type(ANCHOR + "UIArenaMenu(Clone) onCDClick");
                // Clearing the cooldown resets the cached time to DateTime.MinValue.
                Playing.Until(() => LocalCache.Gamer.ArenaNextChallengeTime == DateTime.MinValue);
                Assert.True(gamer.ArenaData.NextChallengeTime <= DateTime.Now);
                // Clearing cost 50 of the 100 gems.
                Assert.Equal(50, gamer.ValueList.Get(GameValueType.RMB));

                // The session's second fight shows its own result alone: the first fight's state is no longer bound.
                Fight(game, rival.GamerID);
                // Only one UIJJCLose sits under the camera, so the first fight's dialog is not
                // shown again.
                Assert.Single(GameObject.Find("Main Camera/center").GetComponentsInChildren<UIJJCLose>());
            }
        }

        [Theory]
        [InlineData(5, 0)]
        [InlineData(0, 3)]
        public void AFinishedRunPaysTheRewardOfItsWinsAndTheNextMayStart(int win, int lose)
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Winner");
                // Five wins, or three losses and no win: the 0-win row, opened by chest effect 0.
                gamer.ArenaData.Win = win;
                gamer.ArenaData.Lose = lose;
                // The run's reward is the single Arena row whose CompareValue equals the win
                // count.
                RewardSource reward = DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList()
                    .Single(r => r.Type == RewardType.Arena && r.CompareValue == win);
                // Expected money: what the gamer holds now plus the row's Money value.
                int money = gamer.ValueList.Get(GameValueType.Money) + reward.RewardValueList.Single(v => v.Type == GameValueType.Money).Value;
                game.EnterMainCity();
                game.Type(VILLAGE + " onArenaClick");
                // A finished run opens the reward menu instead of the start pop-up.
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRewardMenu(Clone)"));

                // The chest opens, then the reward box shows what it paid; its OK asks for the arena again.
                game.Type(ANCHOR + "PopArenaRewardMenu(Clone) onRewardClick");
                // Polled in 0.1 steps while the chest opens.
                Playing.Until(() => Playing.Opened(ANCHOR + "UIRewardBox(Clone)"), 0.1f);
                Assert.Equal(money, gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(money, LocalCache.Gamer.ValueList.Get(GameValueType.Money));
                // Paying the reward also closes the finished run, so a new one may start.
                Assert.False(gamer.ArenaData.HasFinished);
                game.Type(ANCHOR + "UIRewardBox(Clone) onCenterButtonClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaFreeMenu(Clone)"));
                // Once the arena opens again, the cache shows no wins or losses left from the paid
                // run.
                Assert.Equal(0, LocalCache.Gamer.ArenaWin + LocalCache.Gamer.ArenaLose);
            }
        }

        [Fact]
        public void TheArenaRankAndTheLevelLadderListTheGamers()
        {
            Gamer other = ArenaGamer("arena-ladder-" + Guid.NewGuid().ToString("N"), "Higher");
            // Five levels above the other gamer, so it ranks higher on the level ladder.
            other.CoreData.Level = GlobalVar.MinArenaLevel + 5;
            using (Playing game = new Playing())
            {
                Gamer gamer = ArenaGamer(game.User, "Lower");
                game.EnterMainCity();
                game.Type(VILLAGE + " onArenaRankClick");
                Playing.Until(() => Playing.Opened(ANCHOR + "PopArenaRankList(Clone)"));
                ArenaGamerDisplay own = LocalCache.ArenaRankList.Single(r => r.GamerID == gamer.GamerID);
                // Created first, the higher gamer also holds the better arena rank, a smaller
                // number.
                Assert.True(LocalCache.ArenaRankList.Single(r => r.GamerID == other.GamerID).Rank < own.Rank);

                game.Type(ANCHOR + "PopArenaRankList(Clone) onTabClick 0");
                // The level ladder loads only when its tab is opened; the wait needs the list and
                // this gamer's entry in it.
                Playing.Until(() => LocalCache.LevelLadderList != null && LocalCache.LevelLadderList.Any(l => l.Key == gamer.GamerID));
                Assert.True(LocalCache.LevelLadderList.Single(l => l.Key == other.GamerID).Rank < LocalCache.LevelLadderList.Single(l => l.Key == gamer.GamerID).Rank);
            }
        }
    }
}
