using System;
using System.Linq;
using COTK;
using CYMEZO.Game;
using model;
using UnityEngine;
using utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rewards window (UISigninManager, opened from the main city's village buttons) by taps, answered by the
    /// server stand-in: the day's sign-in, the online-time reward, a CD-key and a level-up reward, each with the way
    /// it is refused.
    /// </summary>
    public class RewardTests
    {
        const string VILLAGE = "UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel";
        const string MENU = "UISigninMenu(Clone)";

        static UISigninMenu Open(Playing game, string villageButton)
        {
            game.EnterMainCity();
            game.Type(VILLAGE + " " + villageButton);
            Playing.Until(() => GameObject.Find(MENU) != null && !WaitingManager.getInstance().isWaiting());
            return GameObject.Find(MENU).GetComponent<UISigninMenu>();
        }

        /// <summary>The pop-up's button that closes it, as the player taps it (MainUIManager shows queued pop-ups one at a time).</summary>
        static void Close(Playing game, string window, string button)
        {
            Playing.Until(() => GameObject.Find(window) != null);
            game.Type(window + " " + button);
            Playing.Until(() => GameObject.Find(window) == null);
        }

        static int Money()
        {
            return GameValueHelper.Get(LocalCache.Gamer.ValueList, GameValueType.Money);
        }

        [Fact]
        public void SigningInForTodayGivesTheDaysRewardOnceADay()
        {
            using (Playing game = new Playing())
            {
                UISigninMenu menu = Open(game, "onActiveClick");
                Gamer made = GameServer.World.FindGamer(game.User);
                Assert.Equal("0", menu.LabelSignTimes.text);
                int money = Money();
                int day = TimeUtil.getNextSignDay(LocalCache.Gamer.ContinueSignDay + 1);

                game.Type(MENU + " onSignClick " + day);
                Playing.Until(() => LocalCache.Gamer.ContinueSignDay == day && menu.LabelSignTimes.text == "1");
                Assert.False(TimeUtil.checkNeedSign());
                // The first day's reward: 1000 money, in the window and the main city.
                Assert.Equal(money + 1000, Money());
                Assert.Equal(money + 1000, GameValueHelper.Get(made.ValueList, GameValueType.Money));
                Playing.Until(() => menu.LabelMoney.text == (money + 1000).ToString());
                Close(game, "UIRewardBox(Clone)", "onCenterButtonClick");

                // The same day again: the game shows that day's reward instead of asking, and nothing changes.
                game.Type(MENU + " onSignClick " + day);
                Close(game, "UIIconMessageBox(Clone)", "onCloseClick");
                Assert.Equal(day, made.ExtraData.ContinueSignDay);
                Assert.Equal(money + 1000, Money());
            }
        }

        [Fact]
        public void TheOnlineRewardIsGivenOnceItsTimeHasPassed()
        {
            using (Playing game = new Playing())
            {
                // The village's reward button opens the window on its online tab.
                UISigninMenu menu = Open(game, "onRewardClick");
                Gamer made = GameServer.World.FindGamer(game.User);
                int money = Money();

                // Before its 5 minutes: refused, and the countdown shows what is left.
                game.Type(MENU + " onOnlineClick 3");
                Playing.Until(() => !WaitingManager.getInstance().isWaiting());
                Assert.Equal(0, made.ActivityData.DailyOnlineRewardTimes);
                Assert.Equal(money, Money());
                UILabel time = menu.onlineItems[0].GetComponent<UIRefrence>().objs[2].GetComponent<UILabel>();
                Playing.Until(() => time.text.StartsWith("04:") || time.text.StartsWith("05:"));

                // Five minutes online later.
                made.CoreData.LastLoginTime = made.CoreData.LastLoginTime.AddMinutes(-5);
                game.Type(MENU + " onOnlineClick 3");
                Playing.Until(() => LocalCache.Gamer.DailyOnlineRewardTimes == 1);
                Close(game, "UIRewardBox(Clone)", "onCenterButtonClick");
                Assert.Equal(money + 500, Money());
                Assert.Equal(600, LocalCache.Gamer.NextOnlineRewardTime);
            }
        }

        [Fact]
        public void ACDKeyGivesItsRewardOnce()
        {
            using (Playing game = new Playing())
            {
                UISigninMenu menu = Open(game, "onActiveClick");
                game.Type(MENU + " onTabClick 3");
                int money = Money();

                // The key typed into the exchange field.
                game.Type(MENU + "/LabelExchange set_text GIFT-0001");
                Assert.Equal("GIFT-0001", menu.LabelExchange.text);
                game.Type(MENU + " onExchangeClick");
                Playing.Until(() => Money() == money + 5000);
                Close(game, "UIRewardBox(Clone)", "onCenterButtonClick");
                Assert.Equal(5, LocalCache.Gamer.ItemList.Count(6101));

                game.Type(MENU + " onExchangeClick");
                Playing.Until(() => GameObject.Find("UIGeneralMsgBox(Clone)") != null);
                Assert.Equal(LanguageCache.Get("TXT_CDKEYUSED"), GameObject.Find("UIGeneralMsgBox(Clone)").GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text);
                Assert.Equal(money + 5000, Money());
            }
        }

        [Fact]
        public void TheVillagesRewardNoticeShowsItsValue()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onGetRewardClick");
                Playing.Until(() => GameObject.Find("PopMainGetRewardMenu(Clone)") != null);
                Assert.Equal("112", GameObject.Find("PopMainGetRewardMenu(Clone)").GetComponent<PopMainGetRewardMenu>().LabelRewardGet.text);
                Close(game, "PopMainGetRewardMenu(Clone)", "onCloseClick");
            }
        }

        [Fact]
        public void ALevelRewardIsGivenWhenTheGamerHasTheLevel()
        {
            using (Playing game = new Playing())
            {
                UISigninMenu menu = Open(game, "onActiveClick");
                game.Type(MENU + " onTabClick 4");
                // A new gamer has level 1's reward to take.
                Playing.Until(() => menu.LabelLevel.text == "1");
                int money = Money();

                game.Type(MENU + " onLevelReward 14");
                Playing.Until(() => Money() == money + 2000 && LocalCache.Gamer.RewardList.Find(r => r.RewardID == 14) == null);
                Close(game, "UIRewardBox(Clone)", "onCenterButtonClick");
                // Next shown: level 5's, not reached yet.
                Playing.Until(() => menu.LabelLevel.text == "5");

                game.Type(MENU + " onLevelReward 5");
                Playing.Until(() => GameObject.Find("UIGeneralMsgBox(Clone)") != null && !WaitingManager.getInstance().isWaiting());
                Assert.Equal(money + 2000, Money());
                Assert.DoesNotContain(GameServer.World.FindGamer(game.User).ActivityData.RewardList, r => r.RewardID == 14 || r.RewardID == 5);
            }
        }
    }
}
