using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using CYMEZO.Client;
using DrasaNia.Framework;
using UnityEngine;
using Xunit;

// The game keeps its state in statics (GameClient, LocalCache, ClientNotifier, SourceCache), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The client as the LOGIN scene joins it: a ClientModule on an object, started by the engine loop, and a loopback
    /// peer in place of the server that reads the client's frames and writes frames back.
    /// </summary>
    public static class Harness
    {
        static TcpListener listener;
        static TcpClient peer;
        static GameObject module;

        public static string Root([CallerFilePath] string path = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", ".."));
        }

        /// <summary>
        /// Starts ClientModule once (routes, observers, GameClient.Initialize), as the LOGIN scene does, and again
        /// after Engine.Reset has cleared the objects (the start test does).
        /// </summary>
        public static void Start()
        {
            if (module != null) return;
            Engine.DataPath = Path.Combine(Root(), "data");
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            // The scene's UI anchor and UI camera, which WaitingManager uses while reconnecting.
            Engine.MakePlaceholder("Anchor center");
            Engine.MakePlaceholder("UICamera").tag = COTK.Game.TagConstants.UICAM_TAG;
            module = new GameObject("ClientModule");
            module.AddComponent<ClientModule>();
            Engine.Step(0.02f);
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
        }

        public static int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>Runs connect (which must connect GameClient to Port) and takes the connection as the peer.</summary>
        public static void Accept(Action connect)
        {
            Drop();
            connect();
            var accept = listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(5000), "no connection");
            peer = accept.Result;
            peer.ReceiveTimeout = 5000;
            Until(() => !GameClient.Instance().IsClosed);
        }

        /// <summary>Closes the peer's end and waits until the client has let its connection go.</summary>
        public static void Drop()
        {
            if (peer == null) return;
            // The old connection is let go fully first: its OnDisconnect calls GameClient.Disconnect, which would
            // close whichever connection is current by then.
            peer.Close();
            peer = null;
            Until(() => GameClient.Instance().SocketClient.Connection == null);
        }

        public static void Connect()
        {
            GameClient.Instance().Connect("127.0.0.1", Port);
        }

        public static readonly Guid GamerID = new Guid("11111111-2222-3333-4444-555555555555");

        /// <summary>A connected client with a signed-in gamer, as after login.</summary>
        public static LocalGamer SignedIn()
        {
            Start();
            if (peer == null || GameClient.Instance().IsClosed) Accept(Connect);
            // Requests earlier tests left unread.
            Drain();
            LocalCache.Gamer = new LocalGamer
            {
                GamerID = GamerID,
                Name = "Tester",
                Passport = new Passport { Username = "uid1", Token = "tok1", RandomID = "r1", SDKTag = "Chameleon" }
            };
            return LocalCache.Gamer;
        }

        /// <summary>Loads the settings (model/Configuration) from data/ as the LOGIN scene does, once.</summary>
        public static void Config()
        {
            Start();
            if (model.GameManager.getInstance().getConfig() == null)
            {
                model.GameManager.getInstance().initConfiguration(false);
            }
            Until(() => model.GameManager.getInstance().getConfig().isReady);
        }

        /// <summary>Runs frames of the loop until done() holds (5 s at most).</summary>
        public static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                Thread.Sleep(5);
                Engine.Step(0.02f);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>A type the game does not use, routed here to tell when the client has handled a frame.</summary>
        const int Marker = 0x7FFFFE;
        static int markersSeen;

        /// <summary>Writes one frame holding msgs, as the server does, and runs frames until the client has handled them.</summary>
        public static void Send(params Message[] msgs)
        {
            int seen = markersSeen;
            Write(msgs.Concat(new[] { new Message { Type = Marker } }));
            Until(() => markersSeen > seen);
        }

        /// <summary>Writes one frame holding msgs and runs the loop a while without waiting for them to be handled.</summary>
        public static void SendUnhandled(params Message[] msgs)
        {
            Write(msgs);
            Thread.Sleep(200);
            Engine.Step(0.02f);
        }

        static void Write(IEnumerable<Message> msgs)
        {
            GameClient.Instance().RenewRoute(Marker, m => markersSeen++);
            List<byte[]> list = msgs.Select(m => SerializationHelper.Serialize(m)).ToList();
            byte[] body = SerializationHelper.Serialize(list);
            byte[] frame = BitConverter.GetBytes(body.Length + 8).Concat(BitConverter.GetBytes(0)).Concat(body).ToArray();
            peer.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>Reads the next request the client sent: its ticket and RequestData.</summary>
        public static RequestData Read(out int ticket)
        {
            byte[] head = ReadBytes(8);
            int length = BitConverter.ToInt32(head, 0);
            ticket = BitConverter.ToInt32(head, 4);
            return SerializationHelper.Deserialize<RequestData>(ReadBytes(length - 8));
        }

        /// <summary>Skips whatever the client has sent and is not read yet.</summary>
        public static void Drain()
        {
            Thread.Sleep(50);
            while (peer.Available > 0) ReadBytes(peer.Available);
        }

        static byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = peer.GetStream().Read(buffer, read, count - read);
                Assert.True(n > 0, "connection closed");
                read += n;
            }
            return buffer;
        }

        public static Message Msg(Enum type, int ticket = 0)
        {
            return new Message(type, ticket);
        }
    }
}
