using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using chameleon;
using COTK;
using COTK.Game;
using CYMEZO.Client;
using CYMEZO.Game;
using CYMEZO.Scene;
using CYMEZO.Utils;
using model;
using OBRONEX.IntroSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game as stubs/Player runs it, against the server stand-in ServerTests starts in this process: the scenes
    /// Player.Scenes registers on a cleared engine, scene 0, the device's answer to the update check and the SDK sign-in,
    /// up to the LOGIN scene free for Enter (a new user id each time); EnterMainCity presses Enter, Type sends a typed
    /// line as the Player does. Dispose puts back what the start changed that the other tests rely on.
    /// </summary>
    public sealed class Playing : IDisposable
    {
        public readonly int Port;
        public readonly string User;

        readonly string dataPath = Engine.DataPath, persistentPath = Engine.PersistentDataPath;
        readonly Configuration config = GameManager.getInstance().getConfig();
        readonly IntroductionManager intro = GameManager.getInstance().introductionManager;
        readonly Action<string, object[]> onCall = AndroidJavaObject.OnCall;
        readonly List<object> bound = ClientNotifier.Instance().FindAll<object>();

        /// <param name="user">The user id the SDK signs in (a new one if none).</param>
        /// <param name="again">A start on the device the last Playing left (its saved files kept), not a first one.</param>
        /// <param name="port">The server's port (ServerTests' server if none).</param>
        public Playing(string user = null, bool again = false, int port = 0)
        {
            Port = port != 0 ? port : ServerTests.Port();
            User = user ?? "start-" + Guid.NewGuid().ToString("N");
            Leave();
            Unbind(bound);
            Engine.Reset();
            Engine.DataPath = Data(Port);
            // A first start on this device: no login record, saved server or battle.
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-start-persistent-" + Environment.ProcessId);
            if (Directory.Exists(Engine.PersistentDataPath) && !again) Directory.Delete(Engine.PersistentDataPath, true);
            Directory.CreateDirectory(Engine.PersistentDataPath);
            ChameleonSDK.UserId = User;
            AndroidJavaObject.OnCall = Player.Program.AnswerDevice;
            Player.Scenes.Register();
            Engine.LoadScene((int)SceneType.PREPARE);
            Until(() => Application.loadedLevel == (int)SceneType.LOGIN);
            GameIniter initer = GameObject.Find("GameIniter").GetComponent<GameIniter>();
            Until(() => initer.serverList.items.Count > 0 && VarHolder.Logined && !WaitingManager.getInstance().isWaiting());
        }

        /// <summary>
        /// Enter: the login; a user id without a gamer gets one made, then the main city loads and shows the gamer, and
        /// the scene switcher is done (SceneManager takes no other switch till then, the next start's neither).
        /// </summary>
        public void EnterMainCity()
        {
            Engine.PressKey(KeyCode.Return);
            Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("FarmMenuControl") != null
                && LocalCache.Gamer != null && GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village.labelUserName.text == LocalCache.Gamer.Name
                && GameObject.Find("SceneSwitcher(Clone)") == null);
        }

        /// <summary>The game closed and started again on this device, up to the LOGIN scene free for Enter: its persistent data and player prefs stay.</summary>
        public void Restart()
        {
            Leave();
            Unbind(bound);
            Engine.Reset();
            Player.Scenes.Register();
            Engine.LoadScene((int)SceneType.PREPARE);
            Until(() => Application.loadedLevel == (int)SceneType.LOGIN);
            GameIniter initer = GameObject.Find("GameIniter").GetComponent<GameIniter>();
            Until(() => initer.serverList.items.Count > 0 && VarHolder.Logined && !WaitingManager.getInstance().isWaiting());
        }

        /// <summary>A typed line, as the Player handles it: "object-path method [argument]".</summary>
        public void Type(string line)
        {
            Player.Program.Handle(line);
            Engine.Step(0.033f);
        }

        public void Dispose()
        {
            // The scenes go first, so that nothing sends while the connection is let go.
            Unbind(bound);
            Engine.Reset();
            // The menus and pop-ups the session left open go with its scene (MainUIManager keeps them across scenes).
            typeof(MainUIManager).GetField("instence", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // So does the place a battle was entered from, which the next main city would open again.
            CYMEZO.UIData.UIDataManager.getInstance().setLastPos(null);
            Engine.DataPath = dataPath;
            Engine.PersistentDataPath = persistentPath;
            GameManager.getInstance().initConfiguration(config);
            GameManager.getInstance().introductionManager = intro;
            AndroidJavaObject.OnCall = onCall;
            // No other test sets the SDK's user id.
            ChameleonSDK.UserId = null;
            Leave();
        }

        /// <summary>A copy of data/ with the tables written into it, whose server list names the server's port.</summary>
        static string Data(int port)
        {
            string repo = Path.Combine(Harness.Root(), "data");
            string data = Path.Combine(Path.GetTempPath(), "game-tests-start-" + Environment.ProcessId);
            foreach (string file in Directory.GetFiles(repo, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(repo, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            DataMaker.Program.Main(new[] { data });

            string list = Path.Combine(data, "StreamingAssets", "serverlist", "serverlist.xml");
            var doc = new XmlDocument();
            doc.Load(list);
            // The second server of the list is ServerTests' second server.
            int secondPort, index = 0;
            ServerTests.Second(out secondPort);
            foreach (XmlElement server in doc.DocumentElement.SelectNodes("server"))
            {
                server.SetAttribute("address", "127.0.0.1");
                server.SetAttribute("port", (index++ == 0 ? port : secondPort).ToString());
            }
            doc.Save(list);
            return data;
        }

        /// <summary>Runs frames of frame seconds, with the device's answers between them as the Player handles them, until done() holds.</summary>
        public static void Until(Func<bool> done, float frame = 0.033f, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Thread.Sleep(5);
                Player.Program.HandlePending();
                Engine.Step(frame);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>Whether the window at that path is there and has finished opening (a tap before that is ignored).</summary>
        public static bool Opened(string window)
        {
            GameObject found = GameObject.Find(window);
            return found != null && found.GetComponent<UIComponent>().isOpenedUI();
        }

        /// <summary>
        /// Lets the client's connection go (Harness's peer or the server) and waits until it is gone. The replies still
        /// coming in are let in first: a close while SocketClient handles a read leaves its Connection set.
        /// </summary>
        static void Leave()
        {
            Harness.Drop();
            GameClient client = GameClient.Instance();
            if (client.SocketClient != null && client.SocketClient.Connection != null)
            {
                int received = -1;
                for (int i = 0; i < 20 && received != client.SocketClient.ReceiveCount; i++)
                {
                    received = client.SocketClient.ReceiveCount;
                    Thread.Sleep(100);
                }
                client.Disconnect();
                Harness.Until(() => client.SocketClient.Connection == null);
            }
        }

        /// <summary>Unbinds the screens Engine.Reset clears (it runs no OnDestroy), and whatever else was bound since before.</summary>
        static void Unbind(List<object> before)
        {
            foreach (object bound in ClientNotifier.Instance().FindAll<object>())
            {
                if (bound is MonoBehaviour || !before.Contains(bound))
                {
                    ClientNotifier.Instance().Unbind(bound);
                }
            }
        }

    }

    /// <summary>
    /// The start end to end: scene 0, the sign-in, Enter on the LOGIN scene, the FARM scene showing the gamer and the
    /// main city's tick.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void EnterOnTheLoginSceneSignsInAndTheMainCityShowsTheGamerAndTicks()
        {
            using (Playing game = new Playing())
            {
                // The LOGIN scene: the server list filled from data/, the SDK signed in, the login screen free for Enter.
                GameIniter initer = GameObject.Find("GameIniter").GetComponent<GameIniter>();
                string address, name;
                int serverPort;
                GameManager.getInstance().getConfig().GetServerList().GetServer(0, out address, out serverPort, out name);
                Assert.Equal(name, initer.serverList.items[0]);
                Assert.Equal(game.Port, serverPort);
                Assert.Equal(game.User, VarHolder.UserID);

                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                LocalGamer gamer = LocalCache.Gamer;
                Assert.Equal(made.GamerID, gamer.GamerID);
                Assert.Equal(made.Name, gamer.Name);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Assert.Equal(gamer.Level.ToString(), village.labelPlayerLv.text);
                Assert.Equal(gamer.Energy + "/" + gamer.MaxEnergy, village.labelPhysicalPower.text);
                Assert.Equal(GameValueHelper.Get(gamer.ValueList, GameValueType.Money).ToString(), village.labelSilver.text);

                // The main city ticks on entering, then MainTickManager every 30 s of the clock; its queries fill LocalCache.
                Playing.Until(() => made.LastTickTime != default(DateTime));
                DateTime firstTick = made.LastTickTime;
                Playing.Until(() => made.LastTickTime > firstTick, 0.5f);
                Playing.Until(() => gamer.GachaList.Count > 0);
                Assert.Equal(made.ExtraData.GachaList.Select(g => g.GachaID), gamer.GachaList.Select(g => g.GachaID));
            }
        }
    }
}
