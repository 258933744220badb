using System;
using COTK;
using CYMEZO.Game;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The account's jobs by taps, answered by the server stand-in: the nickname, the player info, the settings, the
    /// logout and switch of account, the choice of server, registering, the reconnect, the level-up and the energy
    /// that comes back over time.
    /// </summary>
    public class AccountTests
    {
        const string VILLAGE = "UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel";
        const string INFO = "PopMainPlayerInfoMenu(Clone)";
        const string NICKNAME = "PopMainNickNameMenu(Clone)";
        const string MSGBOX = "UIGeneralMsgBox(Clone)";

        static T Window<T>(string name) where T : Component
        {
            Playing.Until(() => GameObject.Find(name) != null && !WaitingManager.getInstance().isWaiting());
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>The message box's text, then its button that closes it.</summary>
        static string Message(Playing game)
        {
            string text = Window<UIGeneralMsgBox>(MSGBOX).stringDesc.GetComponent<UILabel>().text;
            game.Type(MSGBOX + " onCenterButtonClick");
            Playing.Until(() => GameObject.Find(MSGBOX) == null);
            return text;
        }

        /// <summary>The player info's nickname button, a name typed into the nickname pop-up and its confirm.</summary>
        static void Rename(Playing game, string name)
        {
            game.Type(INFO + " onNickNameClick");
            Playing.Until(() => GameObject.Find(NICKNAME) != null && GameObject.Find(NICKNAME).GetComponent<PopMainNickNameMenu>().InputName.value != string.Empty);
            game.Type(NICKNAME + "/InputName OnInput " + name);
            game.Type(NICKNAME + " onConfirmClick");
        }

        static string NewName()
        {
            return "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void TheNicknamePopUpRenamesTheGamerOnceFree()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onPlayerInfoClick");
                PopMainPlayerInfoMenu info = Window<PopMainPlayerInfoMenu>(INFO);
                string name = NewName();
                Rename(game, name);
                Playing.Until(() => LocalCache.Gamer.Name == name && info.LabelNickName.text == name);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Assert.Equal(name, village.labelUserName.text);
                Gamer made = GameServer.World.FindGamer(game.User);
                Assert.Equal(name, made.Name);
                Assert.Equal(1, LocalCache.Gamer.ModifyNameTimes);
            }
        }

        [Fact]
        public void ANicknameTakenTooShortOrPastTheFreeChangeWithoutGemsIsRefused()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                string taken = NewName();
                GameServer.World.CreateGamer("other-" + Guid.NewGuid().ToString("N"), taken);
                game.Type(VILLAGE + " onPlayerInfoClick");
                Window<PopMainPlayerInfoMenu>(INFO);
                string name = made.Name;

                // The client's own length check (MenuData's 2 to 10).
                Rename(game, "A");
                Assert.Equal(LanguageCache.Get("TXT_ERROR_NAMELENGTH"), Message(game));
                // The server's: another gamer's name.
                Rename(game, taken);
                Assert.Equal(LanguageCache.Get("TXT_ERROR_NAMESAME"), Message(game));
                Assert.Equal(name, made.Name);

                // The free change, then one that costs gems the gamer does not have.
                string renamed = NewName();
                Rename(game, renamed);
                Playing.Until(() => LocalCache.Gamer.Name == renamed);
                Rename(game, NewName());
                Window<PopArenaBuyTimes>("PopMainResourceBuy(Clone)");
                game.Type("PopMainResourceBuy(Clone) onUseClick");
                Assert.Equal(LanguageCache.Get(GameValueType.RMB.ToString()) + TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, Message(game));
                Assert.Equal(renamed, made.Name);
                Assert.Equal(1, made.ExtraData.ModifyNameTimes);
            }
        }
    }
}
