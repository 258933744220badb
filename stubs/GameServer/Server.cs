// Stand-in for the game's server: the wire. The project's own SocketListener takes the game's frames (a 4-byte
// length counting the 8 header bytes, the 4-byte ticket, then a protobuf RequestData) and each answer goes back
// as one frame of the same header followed by a protobuf list of serialized Messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public class Server
    {
        public const int MAX_CONNECTIONS = 16;
        public const int RECEIVE_BUFFER_SIZE = 64 * 1024;
        public const int SEND_BUFFER_SIZE = 256 * 1024;

        /// <summary>
        /// A server under maintenance: every request is answered with Fail ServerOffline.
        /// </summary>
        public bool Closed;

        private SocketListener listener;
        private HashSet<Guid> connections = new HashSet<Guid>();
        private object _lock = new object();

        public Server(int port)
        {
            listener = new SocketListener(port, MAX_CONNECTIONS, RECEIVE_BUFFER_SIZE, SEND_BUFFER_SIZE);
            // The game sends no greeting chunk, so its first chunk is already data.
            listener.InitializeToken = true;
            listener.OnConnect = (l, token) =>
            {
                Console.WriteLine("GameServer: connected " + token.Connection.RemoteEndPoint);
                lock (_lock) { connections.Add(token.UniqueID); }
            };
            listener.OnProcessData = ProcessData;
            listener.OnDisconnect = Disconnect;
            // With more servers in one process (the tests' second one), each sends on its own connections.
            Action<SocketToken, List<Message>> other = World.Send;
            World.Send = (token, messages) =>
            {
                if (connections.Contains(token.UniqueID)) Send(token, 0, messages);
                else if (other != null) other(token, messages);
            };
        }

        public void Start()
        {
            listener.Start();
        }

        /// <summary>
        /// One whole frame, header included. Requests are answered one at a time.
        /// </summary>
        void ProcessData(SocketToken token, byte[] buffer)
        {
            lock (_lock)
            {
                try
                {
                    int headLength = 8;
                    byte[] data = new byte[buffer.Length - headLength];
                    Buffer.BlockCopy(buffer, headLength, data, 0, data.Length);
                    RequestData request = SerializationHelper.Deserialize<RequestData>(data);
                    request.Ticket = BitConverter.ToInt32(buffer, 4);
                    request.SocketToken = token;

                    List<Message> replies = Closed ? Answers.Offline(request) : Answers.Answer(request);
                    if (replies.Count > 0)
                    {
                        Send(token, request.Ticket, replies);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: error on a request: " + e);
                }
            }
        }

        void Send(SocketToken token, int ticket, List<Message> messages)
        {
            byte[] body = SerializationHelper.Serialize<List<byte[]>>(messages.Select(m => m.GetData()).ToList());
            byte[] frame = new byte[body.Length + 8];
            BitConverter.GetBytes(frame.Length).CopyTo(frame, 0);
            BitConverter.GetBytes(ticket).CopyTo(frame, 4);
            body.CopyTo(frame, 8);
            if (frame.Length > SEND_BUFFER_SIZE)
            {
                Console.WriteLine("GameServer: answer too long to send: " + frame.Length + " bytes");
                return;
            }
            // SocketListener.SendData refuses a frame while the token's last send is still going. A push may come
            // from outside the answers' lock (the tests' other gamer), so the wait and the send go together.
            lock (token)
            {
                while (token.IsBusy && token.Connection.Connected)
                {
                    Thread.Sleep(1);
                }
                listener.SendData(token, frame);
            }
            Console.WriteLine("GameServer: answered ticket " + ticket + " with " + string.Join(", ", messages.Select(m => ((GameLogType)m.Type).ToString())));
        }

        void Disconnect(Guid tokenID)
        {
            lock (_lock)
            {
                Console.WriteLine("GameServer: disconnected");
                connections.Remove(tokenID);
                Gamer gamer = World.FindGamerBySocket(tokenID);
                if (gamer != null)
                {
                    World.SetOffline(gamer);
                }
            }
        }
    }
}
