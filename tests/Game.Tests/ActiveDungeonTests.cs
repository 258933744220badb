using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The activity dungeons through the Player's scenes: the tab of the login's entries, a stage fought in ARENA, the
    /// day's count used and shown, and an entry past it refused.
    /// </summary>
    public class ActiveDungeonTests
    {
        // Battle frames: the fight's own clock, stepped as fast as the machine goes.
        const float BATTLE_FRAME = 0.1f;

        const string ANCHOR = "UIRoot/UICamera/Anchor center/";

        [Fact]
        public void AnActivityStageIsFoughtInTheArenaItsEntryCountedAndOnePastTheDaysCountRefused()
        {
            using (Playing game = new Playing())
            {
                // The day's second entry of the tab's two.
                CampaignSource stage = DrasaNia.Framework.SourceCache<CampaignSource>.GetSource(201);
                Gamer gamer = GameServer.World.CreateGamer(game.User, "Raider");
                gamer.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = stage.CampaignID, DailyTimes = stage.DailyMaxNumber - 1, TotalTimes = 1 });
                game.EnterMainCity();
                Assert.Equal(stage.CampaignID, LocalCache.CampaignEntryList.Single().CampaignID);

                game.Type(ANCHOR + "FarmMenuControl/villagePanel onChallengeClick");
                Playing.Until(() => Playing.Opened("UIActiveBattleMenuPanel(Clone)"));
                UIActiveBattleMenu menu = GameObject.Find("UIActiveBattleMenuPanel(Clone)").GetComponent<UIActiveBattleMenu>();
                Playing.Until(() => menu.labelRemainTimes.text == "1");
                int money = gamer.ValueList.Get(GameValueType.Money);

                game.Type("UIActiveBattleMenuPanel(Clone) onBattleClick 1");
                Playing.Until(() => Playing.Opened("PopBattleConditionMenu(Clone)"));
                game.Type("PopBattleConditionMenu(Clone) onChallengeClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                Playing.Until(() => GameObject.Find("winDialog(Clone)") != null
                    && !GameObject.Find("winDialog(Clone)").GetComponent<UIBattleWin>().isPlaying, BATTLE_FRAME);
                Assert.Equal(stage.DailyMaxNumber, gamer.PvEData.CampaignHistoryList.Single().DailyTimes);
                Assert.Equal(money + stage.RewardList.Single(v => v.Type == GameValueType.Money).Value, gamer.ValueList.Get(GameValueType.Money));

                // Back in the main city the activity dungeons open again on the tab, its count used up; a third entry is
                // refused by the menu's own count.
                game.Type("winDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && Playing.Opened("UIActiveBattleMenuPanel(Clone)"));
                menu = GameObject.Find("UIActiveBattleMenuPanel(Clone)").GetComponent<UIActiveBattleMenu>();
                Playing.Until(() => menu.labelRemainTimes.text == "0");
                game.Type("UIActiveBattleMenuPanel(Clone) onBattleClick 1");
                Playing.Until(() => CampaignTests.MessageBox() == model.TxtConstants.TXT_NOTENOUGHBATTLETIMES);
                Assert.False(Playing.Opened("PopBattleConditionMenu(Clone)"));
                Assert.Equal(stage.DailyMaxNumber, gamer.PvEData.CampaignHistoryList.Single().DailyTimes);
            }
        }
    }
}
