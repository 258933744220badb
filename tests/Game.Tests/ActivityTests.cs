using System;
using System.Linq;
using CYMEZO.Game;
using GameServer;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The special activities, by the Player's typed lines from the main city, against the server stand-in: the
    /// activity menu's list, the server-open login days, the login streak and the daily gacha.
    /// </summary>
    public class ActivityTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        const string SP = ANCHOR + "UIActiveSPMenu(Clone)";
        const string OPEN = ANCHOR + "UIActiveOpenMenu(Clone)";

        [Fact]
        public void TheActivitiesAreListedAndTheServerOpenDayLoggedInIsTakenOnceAndTheNextNotYet()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                LocalGamer gamer = LocalCache.Gamer;
                UIActiveSPMenu menu = Open(game, VILLAGE + " onActiveSPClick", SP);
                Playing.Until(() => menu.LabelLoginGet.text == "连续登录第1天");
                Assert.Equal("1", menu.LabelLoginContinue.text);
                Assert.Equal(new[] { "连续登录", "每日扭蛋", "累计充值", null }, Enumerable.Range(0, 4).Select(i => Tab(menu, i)));
                game.Type(SP + " onCloseClick");

                // The server-open login days: the main city shows their button (FarmUIManager.updateSpReward); the first
                // day, logged in, is the gamer's progress and its reward's to take.
                Assert.True(GameObject.Find(VILLAGE).GetComponent<UIVillage>().MenuOpenServer.activeSelf);
                UIActiveSPMenu open = Open(game, VILLAGE + " onActiveSPOpenClick", OPEN);
                Playing.Until(() => open.LabelLoginGet.text == "开服第1天" && open.btnLoginGet.collider.enabled);
                Assert.Equal(1, gamer.SpecialActivityData.ProgressList.Find(p => p.SourceID == 16 && p.Group == 1).ObjectiveList[0].Status);
                int money = GameValueHelper.Get(gamer.ValueList, GameValueType.Money);
                game.Type(OPEN + " onLoginGetClick 1");
                Playing.Until(() => gamer.ItemList.Count(563) == 1 && !open.btnLoginGet.collider.enabled);
                // The reward box lists the recruit coupon by its name.
                Playing.Until(() => GameObject.Find(ANCHOR + "UIRewardBox(Clone)")?.GetComponentsInChildren<UILabel>().Any(l => l.text == "招募券") == true);
                Assert.Equal(money + 3000, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));
                Assert.Equal((money + 3000).ToString(), GameObject.Find(VILLAGE).GetComponent<UIVillage>().labelSilver.text);

                // Taken again, and the second day not logged in yet: refused, nothing changes.
                Refused(game, OPEN + " onLoginGetClick 1", GameExceptionType.RewardNotExist);
                Refused(game, OPEN + " onLoginGetClick 2", GameExceptionType.RewardNotExist);
                Assert.Equal(money + 3000, World.FindGamer(game.User).ValueList.Get(GameValueType.Money));
                Assert.Equal(1, gamer.ItemList.Count(563));
            }
        }

        [Fact]
        public void TheLoginStreaksDayIsTakenOnce()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                LocalGamer gamer = LocalCache.Gamer;
                UIActiveSPMenu menu = Open(game, VILLAGE + " onActiveSPClick", SP);
                Playing.Until(() => menu.LabelLoginGet.text == "连续登录第1天" && menu.btnLoginGet.collider.enabled);
                int money = GameValueHelper.Get(gamer.ValueList, GameValueType.Money);
                game.Type(SP + " onLoginGetClick 7");
                Playing.Until(() => gamer.ItemList.Count(2001) == 2 && !menu.btnLoginGet.collider.enabled);
                Assert.Equal(money + 1000, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));

                Refused(game, SP + " onLoginGetClick 7", GameExceptionType.RewardDailyNumberMax);
                Assert.Equal(money + 1000, World.FindGamer(game.User).ValueList.Get(GameValueType.Money));
            }
        }

        [Fact]
        public void TheDailyGachaDrawsOnceADayAndItsDrawIsTaken()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                LocalGamer gamer = LocalCache.Gamer;
                Gamer made = World.FindGamer(game.User);
                UIActiveSPMenu menu = Open(game, VILLAGE + " onActiveSPClick", SP);
                game.Type(SP + " onTabClick 1");
                Playing.Until(() => menu.btnGacha.GetComponent<UIButtonMessageWithArg>().args == "8" && menu.btnGacha.collider.enabled);

                // The draw shows on the page to take it; taken, it comes into the bag and the day's draw is spent.
                game.Type(SP + " onGachaClick 8");
                Playing.Until(() => menu.btnGachaGet.GetComponent<UIButtonMessageWithArg>().args == "8" && menu.btnGachaGet.collider.enabled);
                Item drawn = World.Server.DailyGachaList.Find(d => d.GamerID == made.GamerID).RewardList[0].Clone();
                game.Type(SP + " onGachaGetClick 8");
                Playing.Until(() => gamer.ItemList.Count(drawn.ItemID) == drawn.Number && !menu.btnGacha.collider.enabled);

                Refused(game, SP + " onGachaClick 8", GameExceptionType.GachaDailyNumberIsMax);
                Assert.Single(World.Server.DailyGachaList.FindAll(d => d.GamerID == made.GamerID));
            }
        }

        /// <summary>
        /// The main city, once its query of the daily gacha is answered: the activity menu, open, would take that
        /// answer as its own and fill its gacha page on any tab (UIActiveSPMenuManager.QueryGachaDone).
        /// </summary>
        static void Enter(Playing game)
        {
            using (Recorder recorder = new Recorder())
            {
                game.EnterMainCity();
                Playing.Until(() => recorder.Count(COTK.NotifyType.SpecialActivityQueryDailyGacha) > 0);
            }
        }

        static UIActiveSPMenu Open(Playing game, string line, string path)
        {
            game.Type(line);
            GameObject found = null;
            Playing.Until(() => (found = GameObject.Find(path)) != null);
            return found.GetComponent<UIActiveSPMenu>();
        }

        /// <summary>The name on an activity's tab, null when the tab is hidden (UIActiveSPMenu.openMenu).</summary>
        static string Tab(UIActiveSPMenu menu, int index)
        {
            GameObject tab = menu.tabButton[index];
            return tab.activeSelf ? tab.GetComponent<UIRefrence>().objs[0].GetComponent<UILabel>().text : null;
        }

        /// <summary>The line's request, refused: the error box shows the code (CoreDispatcher.Error); its box is closed.</summary>
        static void Refused(Playing game, string line, GameExceptionType exception)
        {
            game.Type(line);
            string code = TxtConstants.TXT_ERRORCODE + Convert.ToString((int)exception, 16);
            GameObject box = null;
            Playing.Until(() => (box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)")) != null
                && box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text.StartsWith(code + "\n"));
            game.Type(ANCHOR + "UIGeneralMsgBox(Clone) onCenterButtonClick");
            Playing.Until(() => GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)") == null);
        }
    }
}
