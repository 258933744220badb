/*
 * Sends requests through DataSender and reads them off the loopback peer, then feeds reply
 * Messages back and checks what GameClient and LocalCache hold afterwards. A request's ticket ties
 * it to its replies: a reply with a nonzero ticket is held in UnprocessedMessages until a Success
 * message with that ticket arrives, while ticket 0 is applied at once. GameClient.Instance() and
 * LocalCache are static and shared by every test, so tests reset the parts that earlier tests can
 * leave behind and must restore anything they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using COTK.Controllers;
using CYMEZO.Client;
using CYMEZO.Game;
using DrasaNia.Framework;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// GameClient's reply handling as ClientModule runs it: frames from a loopback peer, pumped by the loop, routed by
    /// the table InitializeDispatcherRouteTable registers.
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// Builds the GamerInfoQuery reply the login waits for, putting strings, ints, dates and
        /// objects in the order the login test reads them back.
        /// </summary>
        static Message Profile(List<Item> items, Passport passport, DateTime serverTime)
        {
            Message m = Harness.Msg(GameLogType.GamerInfoQuery);
            m.Str.AddRange(new[] { Harness.GamerID.ToString(), "Tester", "C0DE", "1.0.11" });
            // Gender, Level, Exp, Energy, MaxHeroSlotNumber, ... GroupID: 20 values, each its own number.
            m.Int.AddRange(Enumerable.Range(100, 20));
            m.Int[0] = (int)Gender.Female;
            m.Dat.Add(new DateTime(2026, 1, 1, 12, 0, 0));
            // The second date is the server's clock: passing now plus one hour yields a
            // ServerTimeDiff of about 60 minutes.
            m.Dat.Add(serverTime);
            m.AddObj(new List<GameValue> { new GameValue { Type = GameValueType.RMB, Value = 50 } });
            m.AddObj(new List<QuestProgress>());
            m.AddObj(new List<int> { 7 });
            m.AddObj(items);
            m.AddObj(new List<Hero> { new Hero { HeroID = 1001, UniqueID = Guid.NewGuid(), Level = 3 } });
            m.AddObj(new List<FormationGroup>());
            m.AddObj(new List<CampaignHistory>());
            m.AddObj(new List<MailRecord>());
            m.AddObj(new GamerVIPData { Level = 2 });
            m.AddObj(passport);
            m.AddObj(new List<Reward>());
            m.AddObj(new List<RewardHistory>());
            m.AddObj(new List<LegendHistory>());
            m.AddObj(new GamerSpecialActivityData());
            m.AddObj(new GamerTowerData());
            return m;
        }

        [Fact]
        public void LoginSendsTheSdkCredentialsAndTheProfileReplyFillsLocalCache()
        {
            Harness.Config();
            // Clearing the gamer means the values asserted below can only come from this reply,
            // not from a gamer an earlier test signed in.
            LocalCache.Gamer = null;

            Harness.Accept(() => DataSender.Login("127.0.0.1", Harness.Port, "uid1", "tok1", "Chameleon"));
            int ticket;
            RequestData login = Harness.Read(out ticket);
            Assert.Equal(MessageCode.Login_Chameleon, login.Type);
            // The login goes out with ticket 0, unlike ChangeName below, whose ticket is nonzero.
            Assert.Equal(0, ticket);
            Assert.Equal(new[] { "uid1", "tok1" }, login.VarTable);
            Assert.Empty(login.ObjectTable);

            // Recorder counts the notifications raised while it is in scope, so the count covers
            // only this reply.
            using (var rec = new Recorder())
            {
                var passport = new Passport { Username = "uid1", Token = "tok1", RandomID = "r9", SDKTag = "Chameleon" };
                var items = new List<Item> { new Item { SlotKey = 0, ItemID = 3001, Number = 2 }, new Item { SlotKey = 1, ItemID = 0 } };
                Harness.Send(Profile(items, passport, DateTime.Now.AddHours(1)));

                Assert.Equal(1, rec.Count(NotifyType.GamerLogin));
            }
            LocalGamer gamer = LocalCache.Gamer;
            Assert.Equal(Harness.GamerID, gamer.GamerID);
            Assert.Equal("Tester", gamer.Name);
            Assert.Equal(Gender.Female, gamer.Gender);
            Assert.Equal(101, gamer.Level);
            Assert.Equal(103, gamer.Energy);
            Assert.Equal(110, gamer.tutorialStep);
            Assert.Equal(119, gamer.GroupID);
            Assert.Equal(50, gamer.RMB);
            Assert.Equal(new[] { 7 }, gamer.QuestHistoryList);
            // The placeholder item with ItemID 0 is cleaned away.
            Assert.Equal(new[] { 3001 }, gamer.ItemList.Select(i => i.ItemID));
            Assert.Equal(1001, gamer.HeroList.Single().Hero.HeroID);
            Assert.Equal(2, gamer.VIPLevel);
            Assert.Equal("r9", gamer.Passport.RandomID);
            Assert.Equal("1.0.11", LocalCache.Server.Version);
            // The one-hour offset is checked with a minute of slack either way to absorb the time
            // the exchange takes.
            Assert.InRange(LocalCache.Server.ServerTimeDiff.TotalMinutes, 59, 61);
        }

        [Fact]
        public void AReplyToAnAckedRequestWaitsForItsSuccessAck()
        {
            LocalGamer gamer = Harness.SignedIn();

            DataSender.ChangeName("Neo");
            int ticket;
            Harness.Read(out ticket);
            Assert.NotEqual(0, ticket);

            using (var rec = new Recorder())
            {
                Message reply = Harness.Msg(GameLogType.GamerChangeName, ticket);
                reply.AddString("Neo");
                reply.AddInt(1);
                Harness.Send(reply);
                // Before the ack arrives, the reply is held: the name is unchanged and no
                // GamerChangeName notification has been raised.
                Assert.Equal("Tester", gamer.Name);
                Assert.Equal(0, rec.Count(NotifyType.GamerChangeName));

                Harness.Send(Harness.Msg(GameLogType.Success, ticket));
                Assert.Equal("Neo", gamer.Name);
                Assert.Equal(1, gamer.ModifyNameTimes);
                Assert.Equal(1, rec.Count(NotifyType.GamerChangeName));
                // Once the ack has applied the held replies, their entry is removed from
                // UnprocessedMessages.
                Assert.False(GameClient.Instance().UnprocessedMessages.ContainsKey(ticket));
            }
        }

        [Fact]
        public void RepliesAndTheirAckInOneFrameAreProcessedInOrder()
        {
            LocalGamer gamer = Harness.SignedIn();

            DataSender.ChangeName("A");
            int ticket;
            Harness.Read(out ticket);

            Message first = Harness.Msg(GameLogType.GamerChangeName, ticket);
            first.AddString("A");
            first.AddInt(1);
            Message second = Harness.Msg(GameLogType.GamerChangeName, ticket);
            second.AddString("B");
            second.AddInt(2);
            // Both replies share one ticket and the ack comes last in the same frame. Applied in
            // arrival order, the second reply wins: name B and ModifyNameTimes 2.
            Harness.Send(first, second, Harness.Msg(GameLogType.Success, ticket));

            Assert.Equal("B", gamer.Name);
            Assert.Equal(2, gamer.ModifyNameTimes);
        }

        [Fact]
        public void AnAckBeforeItsRepliesLeavesTheLateRepliesHeld()
        {
            LocalGamer gamer = Harness.SignedIn();
            // Requests earlier tests left waiting for their ack.
            GameClient.Instance().RequestQueue.Clear();

            DataSender.ChangeName("Late");
            int ticket;
            Harness.Read(out ticket);

            Message reply = Harness.Msg(GameLogType.GamerChangeName, ticket);
            reply.AddString("Late");
            reply.AddInt(1);
            // The ack comes first and finds nothing held. The reply that follows it is then held
            // with no ack left to release it.
            Harness.Send(Harness.Msg(GameLogType.Success, ticket), reply);

            Assert.Equal("Tester", gamer.Name);
            Assert.Single(GameClient.Instance().UnprocessedMessages[ticket]);
            // The ack found no reply held, yet no request waits: no timeout is due.
            Assert.Equal(DateTime.MaxValue, GameClient.Instance().TimeoutTime);
        }

        [Fact]
        public void APushWithTicketZeroIsProcessedAtOnceAndAnUnknownTypeIsDropped()
        {
            LocalGamer gamer = Harness.SignedIn();

            // This type has no route in the table. It comes first to show that dropping it does
            // not stop the push behind it.
            Message unknown = new Message { Type = 0x7FFF0 };
            Message push = Harness.Msg(GameLogType.GamerChangeName);
            push.AddString("Pushed");
            push.AddInt(3);
            // The push carries ticket 0, so it is applied without waiting for any Success ack.
            Harness.Send(unknown, push);

            Assert.Equal("Pushed", gamer.Name);
            Assert.Equal(3, gamer.ModifyNameTimes);
        }

        [Fact]
        public void AFailingHandlerDoesNotStopTheMessagesAfterIt()
        {
            LocalGamer gamer = Harness.SignedIn();

            // A HeroAdd without its hero payload throws inside the dispatcher.
            Message broken = Harness.Msg(GameLogType.HeroAdd);
            Message push = Harness.Msg(GameLogType.GamerChangeName);
            push.AddString("After");
            push.AddInt(1);
            // The exception from the broken HeroAdd is contained within its own message, so the
            // push after it is still applied.
            Harness.Send(broken, push);

            Assert.Equal("After", gamer.Name);
        }

        [Fact]
        public void ASendWhileDisconnectedReconnectsAndTheReconnectReplyResendsIt()
        {
            LocalGamer gamer = Harness.SignedIn();
            GameClient client = GameClient.Instance();
            // Drop cuts the connection, so the next send has to connect again before anything can
            // go out.
            Harness.Drop();

            // Were the connect not done at once, the send itself would throw; the queued copy is what counts.
            Harness.Accept(() => Record.Exception(() => DataSender.ChangeName("Again")));
            // On loopback the connect is done at once, so the request itself may go out too, before or after the
            // Reconnect the connect callback sends; that copy is skipped.
            int ticket;
            RequestData reconnect = Harness.Read(out ticket);
            // If the first frame read is the ChangeName copy, the Reconnect is the next one.
            if (reconnect.Type != MessageCode.Reconnect) reconnect = Harness.Read(out ticket);
            // Drain discards whatever else the peer has received, so the next read sees only the
            // resend.
            Harness.Drain();
            Assert.Equal(MessageCode.Reconnect, reconnect.Type);
            Assert.Equal(new[] { Harness.GamerID.ToString(), "False" }, reconnect.VarTable);
            // The Reconnect carries the passport still held from sign-in, whose RandomID is r1.
            Assert.Equal("r1", reconnect.ObjectTable[0].Deserialize<Passport>().RandomID);
            Assert.True(WaitingManager.IsConnecting);

            // The reply to the Reconnect sets the new RandomID, today's online time and the
            // server's clock. Handling it also resends the queued ChangeName with a fresh nonzero
            // ticket and clears both connecting flags.
            Message info = Harness.Msg(GameLogType.SetConnectionInfo);
            info.AddString("r2");
            info.AddInt(600);
            info.AddDateTime(DateTime.Now.AddMinutes(-30));
            Harness.Send(info);

            RequestData resent = Harness.Read(out ticket);
            Assert.Equal(MessageCode.ChangeName, resent.Type);
            Assert.Equal("Again", resent.VarTable[1]);
            Assert.NotEqual(0, ticket);
            Assert.Equal("r2", gamer.Passport.RandomID);
            Assert.Equal(600, gamer.TodayOnlineTime);
            // Setting the server time 30 minutes back gives a ServerTimeDiff of about -30 minutes,
            // checked with a minute of slack.
            Assert.InRange(LocalCache.Server.ServerTimeDiff.TotalMinutes, -31, -29);
            Assert.False(WaitingManager.IsConnecting);
            Assert.False(client.IsReconnecting);
        }

        [Fact]
        public void PausedMessagesStayQueuedUntilResume()
        {
            LocalGamer gamer = Harness.SignedIn();

            // While the client is paused, incoming messages are queued rather than dispatched, so
            // the push leaves the name as Tester.
            GameClient.Instance().Pause();
            try
            {
                Message push = Harness.Msg(GameLogType.GamerChangeName);
                push.AddString("Queued");
                push.AddInt(1);
                Harness.SendUnhandled(push);
                Assert.Equal("Tester", gamer.Name);
            }
            finally
            {
                // Resume sits in finally so that a failing assert cannot leave the shared client
                // paused for later tests.
                GameClient.Instance().Resume();
            }
            // A send with no messages gives the resumed client a pass in which the queued push is
            // applied.
            Harness.Send();
            Assert.Equal("Queued", gamer.Name);
        }
    }
}
