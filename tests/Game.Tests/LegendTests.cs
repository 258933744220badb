using System;
using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The legends through the Player's scenes: the legend list, a legend's map, a stage fought in ARENA, its chest and
    /// the legend's reset.
    /// </summary>
    public class LegendTests
    {
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        const string VILLAGE = "UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel";

        /// <summary>
        /// A gamer at legend 1's level (btn4Legend unlocks at it) whose wiki holds legend 1's hero, with strong heroes
        /// (102, whose bullets the tables hold) in every slot of the formation (stage 1's rule: five heroes) and the wine
        /// a stage costs (a boss's drop).
        /// </summary>
        static Gamer LegendGamer(string user)
        {
            Gamer gamer = GameServer.World.CreateGamer(user, "Legend");
            LegendSource legend = DrasaNia.Framework.SourceCache<LegendSource>.GetSource(1);
            gamer.CoreData.Level = legend.RequireLevel;
            FormationGroup group = gamer.PvEData.FormationGroupList.Find(g => g.Group == 1);
            group.HeroList.Clear();
            foreach (int slot in DrasaNia.Framework.SourceCache<FormationSource>.GetSource(group.FormationID).SlotList)
            {
                Hero hero = new Hero { UniqueID = Guid.NewGuid(), HeroID = 102, Level = 30, Rank = 1 };
                gamer.PvEData.HeroList.Add(hero);
                group.HeroList.Add(new FormationHero(slot) { HeroUniqueID = hero.UniqueID, IsLeader = slot == 1 });
            }
            gamer.ValueList.Change(GameValueType.Wine, 1);
            gamer.PvEData.WikiList.RenewWiki(new[] { legend.RequireHeroID }.ToList(), WikiStatus.Normal);
            return gamer;
        }

        /// <summary>The main city, the legend list, then legend 1's map.</summary>
        static void OpenMap(Playing game)
        {
            game.EnterMainCity();
            Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
            game.Type(VILLAGE + " onLegendClick");
            Playing.Until(() => Playing.Opened("UIBattleLegendList(Clone)"));
            game.Type("UIBattleLegendList(Clone) onItemClick 1");
            Playing.Until(() => GameObject.Find("legend1(Clone)") != null);
        }

        [Fact]
        public void AStageOfALegendMapIsFoughtInTheArenaItsChestOpenedAndTheLegendReset()
        {
            using (Playing game = new Playing())
            {
                Gamer gamer = LegendGamer(game.User);
                OpenMap(game);
                int wine = gamer.ValueList.Get(GameValueType.Wine);
                LegendCampaignSource stage = DrasaNia.Framework.SourceCache<LegendCampaignSource>.GetSource(1);

                game.Type("UIRoot/UICamera/Anchor center/legend1(Clone)/entrance1 OnEnterCampaign");
                Playing.Until(() => Playing.Opened("PopBattleConditionMenu(Clone)"));
                game.Type("PopBattleConditionMenu(Clone) onChallengeClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                Assert.Equal(wine - stage.Cost.Value, gamer.ValueList.Get(GameValueType.Wine));

                Playing.Until(() => GameObject.Find("legendWinDialog(Clone)") != null, BATTLE_FRAME);
                LegendHistory history = gamer.PvEData.LegendHistoryList.Single(h => h.LegendID == stage.LegendID);
                Assert.Equal(stage.LegendCampaignID, history.CampaignHistoryList.Single().LegendCampaignID);
                Assert.Single(LocalCache.Gamer.LegendHistoryList.Single().CampaignHistoryList);

                // Back in the main city; legend 1's map opens again and claims the won stage's chest.
                int money = gamer.ValueList.Get(GameValueType.Money);
                game.Type("legendWinDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("FarmMenuControl") != null
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                Playing.Until(() => history.CampaignHistoryList.Single().HasRewarded);
                Assert.Equal(money + stage.RewardList.Single().Value, gamer.ValueList.Get(GameValueType.Money));
                Playing.Until(() => Playing.Opened("UIRewardBox(Clone)"));
                game.Type("UIRewardBox(Clone) onCenterButtonClick");

                // The reset (its confirm's yes) clears the legend's stages; the day's one reset at VIP 0 is then used up.
                game.Type("legend1(Clone) ResetLegen");
                Playing.Until(() => Playing.Opened("UIGeneralMsgBox(Clone)"));
                game.Type("UIGeneralMsgBox(Clone) onLeftButtonClick");
                Playing.Until(() => LocalCache.Gamer.LegendHistoryList.Single().CampaignHistoryList.Count == 0);
                Assert.Equal(1, gamer.PvEData.LegendHistoryList.Single().DailyResetTimes);
                Assert.Empty(gamer.PvEData.LegendHistoryList.Single().CampaignHistoryList);
                Assert.Equal(model.TxtConstants.TXT_RESTCHALLENGETIME + 0, GameObject.Find("legend1(Clone)/Bottom/background/Label").GetComponent<UILabel>().text);

                // A reset past the day's count is refused by the map's own count: its tip, and nothing changes.
                game.Type("legend1(Clone) ResetLegen");
                Playing.Until(() => Playing.Opened("UIGeneralMsgBox(Clone)"));
                game.Type("UIGeneralMsgBox(Clone) onLeftButtonClick");
                Playing.Until(() => GameObject.Find("messageTips(Clone)") != null
                    && GameObject.Find("messageTips(Clone)").GetComponent<MessageTip>().label.text == model.TxtConstants.TXT_LEGENDRESTTIMEZERO);
                Assert.Equal(1, gamer.PvEData.LegendHistoryList.Single().DailyResetTimes);
            }
        }
    }
}
