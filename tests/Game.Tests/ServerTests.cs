using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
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
    /// The game's jobs end to end: DataSender → GameClient → the server stand-in (stubs/GameServer, in this process on
    /// a free loopback port, over the tables stubs/DataMaker writes) → the routes ClientModule registers → the
    /// dispatchers → LocalCache and ClientNotifier.
    /// </summary>
    public class ServerTests
    {
        static int port;
        static string data;
        static GameServer.Server second;
        static int secondPort;
        static Assembly apart;
        static int apartPort;

        /// <summary>Starts the server once, as its Program does, with the tables written into a temp folder.</summary>
        internal static int Port()
        {
            if (port != 0) return port;
            data = Path.Combine(Path.GetTempPath(), "game-tests-server-" + Environment.ProcessId);
            DataMaker.Program.Main(new[] { data });
            // The server's SourceCache is the game's too in this process: both read the same table bytes.
            GameServer.Tables.Load(Path.Combine(data, "StreamingAssets"));
            Calculation.Instance().Initialize();
            GameServer.World.Initialize();

            int free = FreePort();
            new GameServer.Server(free).Start();
            port = free;
            return port;
        }

        /// <summary>A loopback port nothing listens on.</summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        /// <summary>A second server on another free port, the second of data/'s server list; it serves the same gamers.</summary>
        internal static GameServer.Server Second(out int secondServerPort)
        {
            if (second == null)
            {
                Port();
                secondPort = FreePort();
                second = new GameServer.Server(secondPort);
                second.Start();
            }
            secondServerPort = secondPort;
            return second;
        }

        /// <summary>
        /// The server as the README's start runs it, a process of its own: stubs/GameServer and the game's assembly loaded
        /// apart from the Player's, so that what its rules read (the tables, Calculation) is what its own start filled;
        /// started by its Program.Main on a free port over the same tables. Returns its assembly.
        /// </summary>
        internal static Assembly Apart(out int apartServerPort)
        {
            if (apart == null)
            {
                Port();
                int free = FreePort();
                apart = new ApartContext().LoadFromAssemblyName(new AssemblyName("GameServer"));
                MethodInfo main = apart.GetType("GameServer.Program").GetMethod("Main");
                new Thread(() => main.Invoke(null, new object[] { new[] { free.ToString(), data } })) { IsBackground = true }.Start();
                // Listening once its tables are in.
                for (int tries = 0; ; tries++)
                {
                    try { new TcpClient("127.0.0.1", free).Dispose(); break; }
                    catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
                }
                apartPort = free;
            }
            apartServerPort = apartPort;
            return apart;
        }

        sealed class ApartContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                return name.Name == "GameServer" || name.Name == "Game" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }

        /// <summary>
        /// Lets the current connection go fully before the next connect: its late OnDisconnect calls
        /// GameClient.Disconnect, which would close whichever connection is current by then.
        /// </summary>
        static void Leave()
        {
            Harness.Drop();
            GameClient client = GameClient.Instance();
            if (client.SocketClient != null && client.SocketClient.Connection != null)
            {
                client.Disconnect();
                Harness.Until(() => client.SocketClient.Connection == null);
            }
        }

        /// <summary>
        /// Signs a new user id in through the SDK login (DataSender.Login): the server asks for its gamer (GamerCreate),
        /// and the LOGIN scene's LoginMenuBehavior.CreateGamer sends Create back.
        /// </summary>
        static LocalGamer Login(string username)
        {
            Harness.Config();
            Leave();
            LocalCache.Gamer = null;
            int serverPort = Port();

            GameObject menu = Engine.MakePlaceholder("LoginMenu");
            menu.AddComponent<LoginMenuBehavior>();
            // Its Start binds it to ClientNotifier.
            Engine.Step(0.02f);
            using (var rec = new Recorder())
            {
                DataSender.Login("127.0.0.1", serverPort, username, "token-" + username, "Chameleon");
                Harness.Until(() => rec.Count(NotifyType.GamerCreate) > 0);
                // The login screen is gone once it has sent Create, so its GamerLogin handler (the FARM scene
                // load) stays out of these tests; the profile comes in a later frame.
                UnityEngine.Object.DestroyImmediate(menu);
                Harness.Until(() => rec.Count(NotifyType.GamerLogin) == 1);
                Assert.Equal(1, rec.Count(NotifyType.GamerCreate));
            }
            return LocalCache.Gamer;
        }

        static string NewUser()
        {
            return "user-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void ANewUserIdIsCreatedAndItsProfileFillsLocalCache()
        {
            string user = NewUser();
            try
            {
                LocalGamer gamer = Login(user);

                Gamer made = GameServer.World.FindGamer(user);
                Assert.Equal(made.GamerID, gamer.GamerID);
                Assert.False(string.IsNullOrEmpty(gamer.Name));
                Assert.Equal(made.Name, gamer.Name);
                Assert.Equal(GameServer.World.START_LEVEL, gamer.Level);
                Assert.Equal(Calculation.Instance().GetMaxEnergy(GameServer.World.START_LEVEL), gamer.Energy);
                Assert.Equal(GameServer.World.START_MONEY, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));
                Assert.Equal(GameServer.World.START_HERO_NUMBER, gamer.HeroList.Count);
                Assert.Equal(made.PvEData.HeroList.Select(h => h.UniqueID), gamer.HeroList.Select(h => h.Hero.UniqueID));
                Assert.Equal(made.Passport.RandomID, gamer.Passport.RandomID);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void TheMainCitysQueriesAreAnsweredIntoLocalCache()
        {
            string user = NewUser();
            try
            {
                LocalGamer gamer = Login(user);
                Gamer made = GameServer.World.FindGamer(user);
                GameClient client = GameClient.Instance();

                using (var rec = new Recorder())
                {
                    // What FarmUIManager.initOpenData asks for on entering the main city.
                    DataSender.QueryGachaList();
                    DataSender.QuerySpecialActivity(-1);
                    DataSender.QueryMailList();
                    DataSender.QueryHeroWikiList();
                    DataSender.QueryGacha(GamerHelper.getGachaSPActivityID());
                    DataSender.QueryBlackList();
                    int[] tickets = client.UnresponsedTicks.Skip(client.UnresponsedTicks.Count - 6).ToArray();

                    Harness.Until(() => rec.Count(NotifyType.BlackListUpdate) == 1);
                    Assert.Equal(1, rec.Count(NotifyType.GachaQuery));
                    Assert.Equal(1, rec.Count(NotifyType.SpecialActivityUpdate));
                    Assert.Equal(1, rec.Count(NotifyType.MailListQuery));
                    Assert.Equal(1, rec.Count(NotifyType.HeroWikiQuery));
                    Assert.Empty((System.Collections.Generic.List<DailyGachaData>)rec.Args(NotifyType.SpecialActivityQueryDailyGacha)[0]);
                    Assert.DoesNotContain(tickets, t => client.UnprocessedMessages.ContainsKey(t));
                }
                Assert.NotEmpty(gamer.GachaList);
                Assert.Equal(made.ExtraData.GachaList.Select(g => g.GachaID), gamer.GachaList.Select(g => g.GachaID));
                Assert.NotEmpty(LocalCache.SpecialActivityList);
                Assert.Equal(GameServer.World.Server.SpecialActivityList.Select(a => a.UniqueID), LocalCache.SpecialActivityList.Select(a => a.UniqueID));
                Assert.True(gamer.mailInit);
                Assert.Equal(gamer.HeroList.Select(h => h.Hero.HeroID).OrderBy(id => id), gamer.HeroWikiList.Select(w => w.HeroID).OrderBy(id => id));
                Assert.Empty(gamer.BlackList);
            }
            finally
            {
                Leave();
            }
        }
    }
}
