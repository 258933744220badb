using System.Linq;
using CYMEZO.Game;
using CYMEZO.Scene;
using DrasaNia.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main and daily quests through the Player's scenes: the quest menu's rows, a stage won that moves them, the
    /// main quest finished for its reward and the next one of its chain, and an unmet quest refused.
    /// </summary>
    public class QuestTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        const string MENU = ANCHOR + "UIQuestMenu(Clone)";
        const string ROW = MENU + "/rootTab0/listRoot0(Clone)/1-";

        /// <summary>The quest menu's rows as "name progress", a met quest's with "finish" (its finish button shown).</summary>
        static string[] Rows()
        {
            return GameObject.Find(MENU).GetComponentsInChildren<QuestComponent>(true)
                .Select(r => r.QuestName.GetComponent<UILabel>().text + " " + r.LabelProgress.GetComponent<UILabel>().text
                    + (r.ButtonFinish.gameObject.activeSelf ? " finish" : string.Empty))
                .ToArray();
        }

        /// <summary>The quest menu opened by a village button, once its rows show the gamer's quests of that tab.</summary>
        static string[] Open(Playing game, string button, int count)
        {
            game.Type(VILLAGE + " " + button);
            Playing.Until(() => GameObject.Find(MENU) != null && Rows().Length == count);
            return Rows();
        }

        static void Close(Playing game)
        {
            game.Type(MENU + " onCloseClick");
            Playing.Until(() => GameObject.Find(MENU) == null);
        }

        [Fact]
        public void AStageWonMovesTheQuestsAndTheMetMainQuestPaysItsRewardAndOpensTheNext()
        {
            using (Playing game = new Playing())
            {
                CampaignTests.OpenChapter(game);
                game.Type("popBattleChapterList(Clone) onCloseClick");
                game.Type("UIBattleMenuPanel(Clone) onCloseClick");
                Assert.Equal(new[] { "初出茅庐 0/1" }, Open(game, "onQuestClick", 1));
                Close(game);
                Assert.Equal(new[] { "每日招募 0/1", "日常征战 0/3" }, Open(game, "onDailyQuestClick", 2));
                Close(game);

                // The first stage, won as the campaign's taps win it.
                CampaignTests.OpenChapter(game);
                game.Type("popBattleChapterList(Clone) onEnterClick 0");
                Playing.Until(() => GameObject.Find("UIFormationMenu(Clone)") != null);
                game.Type("UIFormationMenu(Clone) onGoClick");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA);
                Playing.Until(() => GameObject.Find("Main Camera/arenaUI/nextObj") != null, 0.1f);
                game.Type("Main Camera/arenaUI Next");
                Playing.Until(() => GameObject.Find("winDialog(Clone)") != null
                    && !GameObject.Find("winDialog(Clone)").GetComponent<UIBattleWin>().isPlaying, 0.1f);
                game.Type("winDialog(Clone) MakeSure");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("popBattleChapterList(Clone)") != null
                    && GameObject.Find("SceneSwitcher(Clone)") == null);
                game.Type("popBattleChapterList(Clone) onCloseClick");
                game.Type("UIBattleMenuPanel(Clone) onCloseClick");
                Playing.Until(() => GameObject.Find("battleMenuControl(Clone)") == null);

                Assert.Equal(new[] { "每日招募 0/1", "日常征战 1/3" }, Open(game, "onDailyQuestClick", 2));
                Close(game);
                Assert.Equal(new[] { "初出茅庐 1/1 finish" }, Open(game, "onQuestClick", 1));

                // Finished: its money, exp and items, the reward box, and the next quest of the chain in its row.
                Gamer gamer = GameServer.World.FindGamer(game.User);
                QuestSource quest = SourceCache<QuestSource>.GetSource(1);
                int money = gamer.ValueList.Get(GameValueType.Money);
                int exp = gamer.CoreData.Exp;
                int ore = gamer.ItemData.ItemList.Count(2001);
                game.Type(ROW + "0 onFinishClick");
                Playing.Until(() => Rows().SequenceEqual(new[] { "平定黄巾 0/1" }));
                // The quest's exp takes the gamer to level 2: the level-up pop-up shows first, then the reward box.
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainLevelUpMenu(Clone)") != null);
                float shown = Time.time;
                Playing.Until(() => Time.time - shown > 1.6f);
                game.Type(ANCHOR + "PopMainLevelUpMenu(Clone) onCloseClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "UIRewardBox(Clone)") != null);
                Assert.Equal(money + quest.RewardList.Single().Value, gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(exp + quest.RewardExp, gamer.CoreData.Exp);
                Assert.Equal(gamer.CoreData.Exp, LocalCache.Gamer.Exp);
                Assert.Equal(ore + quest.RewardItemList.Single().Number, gamer.ItemData.ItemList.Count(2001));
                Assert.Equal(new[] { 1 }, LocalCache.Gamer.QuestHistoryList);
                game.Type(ANCHOR + "UIRewardBox(Clone) onCenterButtonClick");
                Close(game);
                UIVillage village = GameObject.Find(VILLAGE).GetComponent<UIVillage>();
                Playing.Until(() => village.labelSilver.text == gamer.ValueList.Get(GameValueType.Money).ToString());
                Assert.Equal(2, gamer.CoreData.Level);
                Assert.Equal("2", village.labelPlayerLv.text);
            }
        }

        [Fact]
        public void AQuestWhoseObjectivesAreNotMetIsRefusedAndStaysHeld()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
                Assert.Equal(new[] { "初出茅庐 0/1" }, Open(game, "onQuestClick", 1));
                Gamer gamer = GameServer.World.FindGamer(game.User);
                int money = gamer.ValueList.Get(GameValueType.Money);

                // The row's finish button is hidden; its message sent anyway is the server's to refuse.
                game.Type(ROW + "0 onFinishClick");
                Playing.Until(() => GameObject.Find(ANCHOR.TrimEnd('/')).GetComponentsInChildren<UIGeneralMsgBox>()
                    .Any(box => box.stringDesc.GetComponent<UILabel>().text.StartsWith(model.TxtConstants.TXT_ERRORCODE + "801")));
                Assert.Equal(money, gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(new[] { 1, 101, 102 }, gamer.QuestData.ProgressList.Select(q => q.SourceID));
                Assert.Empty(LocalCache.Gamer.QuestHistoryList);
                Assert.Equal(new[] { "初出茅庐 0/1" }, Rows());
                game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onLeftButtonClick");
                Close(game);
            }
        }
    }
}
