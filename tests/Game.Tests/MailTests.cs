using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The mail jobs by taps, as the Player runs them: the village's message button opens the mail menu with the
    /// welcome mails the server sends a new gamer, a row's tap opens a mail (and reads it), the detail's buttons take
    /// the attachment and delete the mail.
    /// </summary>
    public class MailTests
    {
        const string MENU = "UIRoot/UICamera/Anchor center/UIMessageMenu(Clone)";
        const string ROW = MENU + "/mailList/cell0";
        const string DETAIL = MENU + "/uiMessageDetail";

        /// <summary>The mail menu, open with its list filled.</summary>
        static void OpenMail(Playing game)
        {
            game.EnterMainCity();
            game.Type("UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel onMessageClick");
            Playing.Until(() => Rows().Count > 0);
        }

        /// <summary>The titles of the rows the list shows, top first.</summary>
        static List<string> Rows()
        {
            GameObject list = GameObject.Find(MENU + "/mailList");
            if (list == null) return new List<string>();
            return list.GetComponentsInChildren<UIMessageContent>().OrderByDescending(c => c.transform.localPosition.y)
                .Select(c => c.title.text).ToList();
        }

        /// <summary>The mail of the row a typed line taps.</summary>
        static MailRecord Tapped()
        {
            return GameObject.Find(ROW).GetComponent<UIMessageContent>().GetMail();
        }

        static MailRecord Record(Gamer gamer, string title)
        {
            return gamer.ExtraData.MailList.Find(r => GameServer.World.MailList.Find(m => m.MailID == r.MailID).Title == title);
        }

        [Fact]
        public void TheListShowsTheWelcomeMailsAndATappedMailIsRead()
        {
            using (Playing game = new Playing())
            {
                OpenMail(game);
                Gamer made = GameServer.World.FindGamer(game.User);
                // Unread first, newest first.
                Assert.Equal(new List<string> { "服务器维护", "新手礼包", "欢迎" }, Rows());

                MailRecord mail = Tapped();
                game.Type(ROW + " OnContentClick");
                Assert.Equal("服务器维护", GameObject.Find(DETAIL).GetComponent<UIMessageDetail>().title.text);
                Playing.Until(() => mail.HasRead);
                Assert.True(Record(made, "服务器维护").HasRead);

                game.Type(DETAIL + " Close");
                Assert.Equal(new List<string> { "新手礼包", "欢迎", "服务器维护" }, Rows());
            }
        }

        [Fact]
        public void TheAttachmentIsTakenOnceAndItsMailLeaves()
        {
            using (Playing game = new Playing())
            {
                OpenMail(game);
                Gamer made = GameServer.World.FindGamer(game.User);
                LocalGamer gamer = LocalCache.Gamer;
                int money = gamer.ValueList.Get(GameValueType.Money), rmb = gamer.ValueList.Get(GameValueType.RMB);
                // The top mail read, the gift is on top.
                MailRecord first = Tapped();
                game.Type(ROW + " OnContentClick");
                Playing.Until(() => first.HasRead);
                game.Type(DETAIL + " Close");
                game.Type(ROW + " OnContentClick");
                Assert.Equal("新手礼包", GameObject.Find(DETAIL).GetComponent<UIMessageDetail>().title.text);

                // Two taps in one frame: the server gives the attachment once and refuses the second.
                Player.Program.Handle(DETAIL + " GetReward");
                game.Type(DETAIL + " GetReward");
                Playing.Until(() => Rows().SequenceEqual(new[] { "欢迎", "服务器维护" }));
                Assert.Equal(money + 500, gamer.ValueList.Get(GameValueType.Money));
                Assert.Equal(rmb + 20, gamer.ValueList.Get(GameValueType.RMB));
                Assert.Equal(5, gamer.ItemList.Count(6102));
                Assert.Equal(money + 500, made.ValueList.Get(GameValueType.Money));
                Assert.Equal(5, made.ItemData.ItemList.Count(6102));
                Assert.True(Record(made, "新手礼包").HasRewarded);
                Playing.Until(() => ChatTests.Box() != null && ChatTests.Box().Contains("1402"));
            }
        }

        [Fact]
        public void DeletedMailsLeaveForGood()
        {
            using (Playing game = new Playing())
            {
                OpenMail(game);
                Gamer made = GameServer.World.FindGamer(game.User);
                game.Type(ROW + " OnContentClick");
                game.Type(DETAIL + " DeleteMail");
                Playing.Until(() => Rows().Count == 2);
                game.Type(ROW + " OnContentClick");
                game.Type(DETAIL + " DeleteMail");
                Playing.Until(() => Rows().SequenceEqual(new[] { "欢迎" }));
                Assert.True(Record(made, "服务器维护").HasDeleted);
                Assert.True(Record(made, "新手礼包").HasDeleted);
                Assert.Equal(1, LocalCache.Gamer.MailList.Count);
            }
        }
    }
}
