/*
 * Checks what DataSender builds, as Harness.Read takes it back off the loopback: the message code,
 * VarTable, the ObjectTable with its Passport, and the ticket. The Passport fields expected here
 * are those of the signed-in gamer Harness.SignedIn sets up.
 */
using System;
using System.Collections.Generic;
using COTK.Controllers;
using CYMEZO.Client;
using CYMEZO.Game;
using DrasaNia.Framework;
using Xunit;

namespace Game.Tests
{
    /// <summary>What DataSender/ClientHelper put on the wire, read by the loopback peer.</summary>
    public class RequestTests
    {
        public RequestTests()
        {
            // xUnit makes a new instance for each test, so every test starts signed in.
            Harness.SignedIn();
        }

        [Fact]
        public void AnAuthRequestCarriesGamerIdThenVarsInWireOrderAndThePassport()
        {
            Guid hero = Guid.NewGuid();
            // Set to MaxValue so the deadline checked below is the one this send sets.
            GameClient.Instance().TimeoutTime = DateTime.MaxValue;

            DataSender.FeedHero("a,b", hero);
            int ticket;
            RequestData feed = Harness.Read(out ticket);

            Assert.Equal(MessageCode.FeedHero, feed.Type);
            // Gamer ID first, then the arguments in call order; "a,b" travels as one var with its
            // comma intact.
            Assert.Equal(new[] { LocalCache.Gamer.GamerID.ToString(), hero.ToString(), "a,b" }, feed.VarTable);
            Passport passport = feed.ObjectTable[0].Deserialize<Passport>();
            Assert.Equal("uid1", passport.Username);
            Assert.Equal("r1", passport.RandomID);
            // The request's ticket is held as unanswered until a reply arrives.
            Assert.Contains(ticket, GameClient.Instance().UnresponsedTicks);
            // The deadline lands about 7 to 8.5 seconds after now; the range allows for time
            // passing during the test.
            Assert.InRange((GameClient.Instance().TimeoutTime - DateTime.Now).TotalSeconds, 7, 8.5);

            DataSender.EvoHero(hero, true);
            RequestData evo = Harness.Read(out ticket);
            // The bool goes on the wire as its ToString form, "True".
            Assert.Equal(new[] { LocalCache.Gamer.GamerID.ToString(), hero.ToString(), "True" }, evo.VarTable);
        }

        [Fact]
        public void AnObjectRequestPutsThePassportBeforeItsPayload()
        {
            var result = new BattleResult { BattleID = Guid.NewGuid(), ReviveTimes = 2 };

            DataSender.InformResult(result);
            int ticket;
            RequestData sent = Harness.Read(out ticket);

            Assert.Equal(MessageCode.InformResult, sent.Type);
            Assert.Equal(new[] { LocalCache.Gamer.GamerID.ToString() }, sent.VarTable);
            // Two objects: the Passport at index 0, the payload at 1.
            Assert.Equal(2, sent.ObjectTable.Count);
            Assert.Equal("tok1", sent.ObjectTable[0].Deserialize<Passport>().Token);
            BattleResult back = sent.ObjectTable[1].Deserialize<BattleResult>();
            Assert.Equal(result.BattleID, back.BattleID);
            Assert.Equal(2, back.ReviveTimes);
        }

        [Fact]
        public void TickIsAckedButSetsNoReplyDeadline()
        {
            GameClient.Instance().TimeoutTime = DateTime.MaxValue;

            DataSender.Tick();
            int ticket;
            RequestData tick = Harness.Read(out ticket);

            Assert.Equal(MessageCode.Tick, tick.Type);
            Assert.NotEqual(0, ticket);
            // A Tick gets a nonzero ticket but leaves TimeoutTime untouched, so it sets no reply
            // deadline.
            Assert.Equal(DateTime.MaxValue, GameClient.Instance().TimeoutTime);
        }

        [Fact]
        public void EachAckedRequestTakesANewTicket()
        {
            DataSender.Sign();
            DataSender.Sign();
            int first, second;
            Harness.Read(out first);
            Harness.Read(out second);

            // Two identical Sign calls still get different tickets.
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void TheMailListQuerySendsTheHeldMailIdsJoinedBySemicolons()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            LocalCache.Gamer.MailList = new List<MailRecord> { new MailRecord { MailID = a }, new MailRecord { MailID = b } };

            DataSender.QueryMailList();
            int ticket;
            RequestData sent = Harness.Read(out ticket);

            Assert.Equal(MessageCode.FetchMailList, sent.Type);
            // VarTable[1] holds the held mail IDs joined by ";" in list order.
            Assert.Equal(a + ";" + b, sent.VarTable[1]);
        }
    }
}
