/*
 * Tests model pieces apart from the Player: GainExp on a hand-made user, a
 * RefreshTimeConfiguration parsed from XML built around the current hour, and the config's
 * ServerList compared with the serverlist file found under data/StreamingAssets.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using COTK.Models;
using CYMEZO.Game;
using model;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level-ups by experience, the refresh schedule, and the settings read from data/.</summary>
    public class ModelTests
    {
        /// <summary>
        /// A bare IExpUser capped at level 3, so GainExp can be seen crossing thresholds and
        /// stopping at the cap.
        /// </summary>
        class Vip : IExpUser
        {
            public int Level { get; set; }
            public int Exp { get; set; }
            public int MaxLevel { get { return 3; } }
        }

        [Fact]
        public void ExpRaisesLevelsPastEachThresholdAndIsCutAtTheMaxLevel()
        {
            Calculation.Instance().Initialize();
            var user = new Vip { Level = 1 };

            // From level 1, 150 VIP exp gives one level (return 1), and Exp keeps the full 150
            // rather than the remainder.
            Assert.Equal(1, user.GainExp(150, ExpType.VIP));
            Assert.Equal(2, user.Level);
            Assert.Equal(150, user.Exp);

            // 1000 more would pass further thresholds, but MaxLevel 3 stops the level at 3 and Exp
            // is cut to 300 instead of 1150; at the cap, 50 more gives no level.
            Assert.Equal(1, user.GainExp(1000, ExpType.VIP));
            Assert.Equal(3, user.Level);
            Assert.Equal(300, user.Exp);
            Assert.Equal(0, user.GainExp(50, ExpType.VIP));
        }

        [Fact]
        public void AListNeedsRefreshUntilMarkedAfterTheLastPassedPointAndAgainOnANewSchedule()
        {
            // The server time offset is zeroed so it does not shift the clock the schedule below
            // is built from.
            LocalCache.Server.ServerTimeDiff = TimeSpan.Zero;
            double hours = (DateTime.Now - DateTime.Now.Date).TotalHours;
            var doc = new XmlDocument();
            // Two refresh points around now: at 14:30 this gives time="13,16", so 13:00 has passed
            // and 16:00 has not.
            doc.LoadXml(string.Format("<config><refreshtime name=\"shop9\" time=\"{0},{1}\"/></config>", Math.Floor(hours) - 1, Math.Floor(hours) + 2));
            var config = new RefreshTimeConfiguration();
            config.ParseXML(doc);
            config.Update();

            Assert.True(config.NeedRefresh("shop9"));
            config.MarkRefreshTime("shop9");
            Assert.False(config.NeedRefresh("shop9"));
            config.Update();
            Assert.True(config.NeedRefresh("shop9"));
        }

        [Fact]
        public void TheServerListIsReadFromItsBundle()
        {
            Harness.Config();
            var doc = new XmlDocument();
            // The first serverlist file anywhere under data/StreamingAssets is the reference the
            // loaded ServerList must match.
            doc.Load(Directory.GetFiles(Path.Combine(Harness.Root(), "data", "StreamingAssets"), "serverlist*", SearchOption.AllDirectories).First());
            XmlElement first = (XmlElement)doc.DocumentElement.SelectSingleNode("server");
            ServerList list = GameManager.getInstance().getConfig().GetServerList();

            string address, name;
            int port;
            list.GetServer(0, out address, out port, out name);
            Assert.Equal(doc.DocumentElement.SelectNodes("server").Count, list.Count);
            Assert.Equal(first.GetAttribute("address"), address);
            Assert.Equal(int.Parse(first.GetAttribute("port")), port);
            // A status of "1" is what IsBusy reports as busy.
            Assert.Equal(first.GetAttribute("status") == "1", list.IsBusy(0));

            // Index Count is one past the end; GetServer answers with an empty address and port 0.
            list.GetServer(list.Count, out address, out port, out name);
            Assert.Equal(string.Empty, address);
            Assert.Equal(0, port);
        }
    }
}
