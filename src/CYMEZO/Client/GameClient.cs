/*
 * Owns the connection to the game server. It frames and sends serialized requests, collects
 * incoming messages on the socket's data callback, and dispatches them through a type-to-handler
 * table filled by RenewRoute. ProcessData only decodes and queues under a lock, and
 * ProcessMessage() must be called repeatedly to drain that queue and run the handlers. Replies to
 * ticketed requests wait in UnprocessedMessages until their acknowledgement arrives. Timed
 * requests sent while WaitingManager.IsConnecting are kept in RequestQueue so Reconnect can resend
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Client
{
    public class GameClient
    {
        /// <summary>
        /// Seconds a timed request may wait before HasTimeout reports true.
        /// </summary>
        public static readonly float MAX_REPLYTIME = 8f;

        private static GameClient _instance;
        public string ServerIP;
        public int ServerPort;
        public int SourceVersion;
        public SocketClient SocketClient;
        /// <summary>
        /// Maps a message Type to its handler; RenewRoute fills it and ProcessMessage(Message)
        /// reads it.
        /// </summary>
        internal Dictionary<int, MessageRoute> MessageRouteTable = new Dictionary<int, MessageRoute>();
        private System.Action<string, int> ConnectFunction;
        public System.Action<bool> ReconnectFunction;
        public int ReconnectTimes;

        public bool IsReconnecting;
        public bool ShowReconnectingDialog;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards;
        /// the public constructor can still make separate instances.
        /// </summary>
        public static GameClient Instance()
        {
            if (_instance == null)
            {
                _instance = new GameClient();
            }
            return _instance;
        }

        public GameClient()
        {

        }

        /// <summary>
        /// Messages decoded on the socket callback wait here until ProcessMessage() swaps the list
        /// out; every change to it holds _lock.
        /// </summary>
        private List<Message> MessageList = new List<Message>();
        private object _lock = new object();
        /// <summary>
        /// Timed requests held for resending. An entry leaves when an acknowledgement with its
        /// ticket arrives or when Reconnect takes it out to resend.
        /// </summary>
        public List<RequestData> RequestQueue = new List<RequestData>();

        /// <summary>
        /// DateTime.MaxValue means no reply is awaited; a timed send moves it eight seconds ahead.
        /// </summary>
        public DateTime TimeoutTime = System.DateTime.MaxValue;


        public void Initialize(Dictionary<string, string> varTable)
        {
            try
            {
                CYMEZO.Game.Calculation.Instance().Initialize();
                string sdk = CollectionHelper.Get<string, string>(varTable, "SDK", null);
                switch (sdk)
                {
                    case "QQ":

                        break;
                    case "Weibo":

                        break;
                    case "YY":

                        break;
                    case "360":

                        break;
                    case "Baidu":

                        break;
                    default:

                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Next ticket to hand out; it runs from 1 to 999999 and then wraps back to 1.
        /// </summary>
        private int currentTicket = 1;
        /// <summary>
        /// Tickets sent with NeedAck. ProcessMessage() buffers any reply carrying one of these
        /// tickets instead of dispatching it at once.
        /// </summary>
        public List<int> UnresponsedTicks = new List<int>();
        /// <summary>
        /// Buffered replies per ticket, kept in arrival order and dispatched together when that
        /// ticket's acknowledgement arrives.
        /// </summary>
        public Dictionary<int, List<Message>> UnprocessedMessages = new Dictionary<int, List<Message>>();
        internal string EncryptKey = "A";
        internal string AESSalt = "B";

        public void Connect(string ip, int port, bool reconnect = false, System.Action afterConnect = null)
        {
            // Closes the previous socket first, so each GameClient keeps only one connection open.
            if (SocketClient != null && SocketClient.Connection != null)
            {
                Disconnect();
            }

            SocketClient = new SocketClient(System.Guid.NewGuid(), ip, port, 1024 * 1024, true);
            SocketClient.Connection.SendTimeout = 1000;
            // Closing lingers up to 5 seconds so queued outgoing bytes can still be sent, and
            // NoDelay sends small requests immediately instead of batching them.
            SocketClient.Connection.LingerState = new LingerOption(true, 5);
            SocketClient.Connection.NoDelay = true;
            SocketClient.OnProcessData = (s, d) => { this.ProcessData(s, d); };
            // On a reconnect the remembered ServerIP and ServerPort stay as they were and
            // ConnectFunction is skipped; afterConnect runs in both cases.
            SocketClient.OnConnect = delegate()
            {
                if (!reconnect)
                {
                    ServerIP = ip;
                    ServerPort = port;
                    if (ConnectFunction != null)
                    {
                        ConnectFunction(ip, port);
                    }
                }
                if (afterConnect != null)
                {
                    afterConnect();
                }
            };
            // Captures this specific socket so its disconnect callback can check whether it is
            // still the current one.
            SocketClient client = SocketClient;
            SocketClient.OnDisconnect = delegate()
            {
                // A replaced connection's late close leaves the current one open.
                if (SocketClient == client)
                {
                    Disconnect();
                }
            };

            SocketClient.Start();
        }

        public void Disconnect()
        {
            if (SocketClient != null && SocketClient.Connection != null)
            {
                Socket connection = SocketClient.Connection;
                // Shutdown errors are swallowed so Close still runs on a socket that is already
                // broken.
                try
                {
                    connection.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                if (connection != null)
                {
                    connection.Close();
                }

            }
        }

        /// <summary>
        /// Builds one packet and sends it asynchronously. With NeedAck it first assigns a fresh
        /// ticket; otherwise the request's existing Ticket goes out unchanged.
        /// </summary>
        public void RequestData(RequestData requestData, bool setTimeout, bool NeedAck = false)
        {

            using (MemoryStream msAllData = new MemoryStream())
            {

                //如果需要ACK
                if (NeedAck)
                {
                    // Tries tickets until one is not awaiting acknowledgement. For example, if
                    // ticket 5 is still outstanding and currentTicket is 5, the loop skips to 6
                    // and leaves currentTicket at 7.
                    do
                    {
                        //设定Ticket
                        requestData.Ticket = currentTicket;

                        currentTicket++;
                        if (currentTicket >= 1000000)
                            currentTicket = 1;

                        Debug.Log("send ticket:" + requestData.Ticket);

                    }
                    while (UnresponsedTicks.Contains(requestData.Ticket));

                    UnresponsedTicks.Add(requestData.Ticket);
                }

                //以 4个字节的长度 + 4个字节的TICKET + 数据为一个包
                byte[] msgData = SerializationHelper.Serialize(requestData);
                // The length field counts the 8 header bytes too, so a 100-byte body gives 108.
                // Both fields use BitConverter's platform byte order.
                byte[] lengthBuffer = BitConverter.GetBytes(msgData.Length + 8);
                byte[] ticketBuffer = BitConverter.GetBytes(requestData.Ticket);

                msAllData.Write(lengthBuffer, 0, 4);
                msAllData.Write(ticketBuffer, 0, 4);
                msAllData.Write(msgData, 0, msgData.Length);

                // Only timed requests move the deadline, and only those are queued for resending
                // while a connection attempt is in progress.
                if (setTimeout)
                {
                    TimeoutTime = System.DateTime.Now.AddSeconds(MAX_REPLYTIME);

                    //重传队列
                    if (WaitingManager.IsConnecting)
                    {
                        RequestQueue.Add(requestData);
                    }
                }



                byte[] allData = msAllData.ToArray();
                // Requires a SocketClient created by Connect.
                SocketClient.SendAsyncData(allData);

                Debug.Log(string.Format("Send Request {0:X}", requestData.Type));

            }

        }

        /// <summary>
        /// Resends a snapshot of the queue and clears the queue first, because each RequestData(rd,
        /// true) call can add the request back. Requests go out without NeedAck, so they keep their
        /// original tickets. Each ticket's stale buffered replies are emptied so old and new
        /// replies do not mix.
        /// </summary>
        public void Reconnect()
        {
            Debug.Log("Reconnected, Stack Request: " + RequestQueue.Count);
            ReconnectTimes = 0;
            RequestData[] list = RequestQueue.ToArray();
            RequestQueue.Clear();
            if (list != null)
            {
                foreach (RequestData rd in list)
                {
                    if (UnprocessedMessages.ContainsKey(rd.Ticket))
                    {
                        UnprocessedMessages[rd.Ticket].Clear();
                    }
                    RequestData(rd, true);
                }
                IsReconnecting = false;
            }
        }

        /// <summary>
        /// Runs on the socket callback. It skips the 8-byte header of length and ticket, reads the
        /// body as a serialized list of byte arrays, and decodes each array as one Message. A
        /// buffer under 8 bytes or a bad body is only logged. A failure partway through leaves the
        /// earlier messages of that packet queued.
        /// </summary>
        internal void ProcessData(SocketToken token, byte[] buffer)
        {
            try
            {
                int headLength = 8;
                byte[] data = new byte[buffer.Length - headLength];
                System.Buffer.BlockCopy(buffer, headLength, data, 0, buffer.Length - headLength);
                Int32 ticket = BitConverter.ToInt32(buffer, 4);
                List<byte[]> msgList = SerializationHelper.Deserialize<List<byte[]>>(data);

                lock (_lock)
                {

                    for (int i = 0; i < msgList.Count; i++)
                    {
                        Message msg = SerializationHelper.Deserialize<Message>(msgList[i]);
                        MessageList.Add(msg);
                    }

                }
            }
            catch (Exception e)
            {
                Debug.LogError("Process Data Error");
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Drops messages not yet dispatched; replies buffered in UnprocessedMessages are kept.
        /// </summary>
        public void ClearMessageQueue()
        {

            lock (_lock)
            {
                if (MessageList != null)
                {
                    MessageList.Clear();
                }
            }
        }

        private bool NeedClear(List<Message> msgList)
        {
            if (msgList != null && msgList.Count == 1 && msgList[0].Type == 260)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// While true, ProcessMessage() returns at once and incoming data keeps piling up in
        /// MessageList until Resume is called.
        /// </summary>
        private bool _isPausingMessage = false;

        public void ProcessMessage()
        {
            if (_isPausingMessage == true)
            {
                return;
            }

            try
            {
                List<Message> msgList = new List<Message>();

                // Swapping the list under the lock lets handlers run without holding it. A message
                // that arrives after the swap waits for the next call.
                if (MessageList.Count > 0)
                {
                    lock (_lock)
                    {
                        msgList.AddRange(MessageList);
                        MessageList = new List<Message>();
                    }

                    for (int i = 0; i < msgList.Count; i++)
                    {
                        //TICKET包过来了

                        //收到ACK包
                        if (msgList[i].Type == 0xFF0001)
                        {
                            // An acknowledgement removes the matching resend entry, then
                            // dispatches any replies already buffered for that ticket in the order
                            // they arrived.
                            RequestQueue.RemoveAll(rd => rd.Ticket == msgList[i].Ticket);

                            //如果队列里面有这个原始包
                            if (UnprocessedMessages.ContainsKey(msgList[i].Ticket))
                            {
                                //处理消息
                                List<Message> mList = UnprocessedMessages[msgList[i].Ticket];
                                foreach (Message m in mList)
                                {
                                    ProcessMessage(m);
                                }

                                //从表里面移除掉这个原始包
                                UnprocessedMessages.Remove(msgList[i].Ticket);
                            }

                            //如果整个等待队列都被处理过了
                            if (RequestQueue.Count == 0)
                            {
                                // Resetting to MaxValue keeps HasTimeout false until the next
                                // timed request, and any reconnecting dialog is then closed.
                                TimeoutTime = System.DateTime.MaxValue;

                                if (ShowReconnectingDialog)
                                {
                                    ShowReconnectingDialog = false;
                                    MessageBoxManager.getInstance().Over();
                                }
                            }
                        }
                        else
                        {
                            //如果是ack，那么缓存起来等待结果过来一起处理
                            if (UnresponsedTicks.Contains(msgList[i].Ticket))
                            {

                                if (!UnprocessedMessages.ContainsKey(msgList[i].Ticket))
                                {
                                    UnprocessedMessages.Add(msgList[i].Ticket, new List<Message>());
                                }

                                UnprocessedMessages[msgList[i].Ticket].Add(msgList[i]);
                            }
                            else
                            {
                                // Messages whose ticket is not outstanding go straight to their
                                // route.
                                ProcessMessage(msgList[i]);
                            }
                        }

                    }

                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Looks up the handler for msg.Type and calls it. An unknown type or a handler that throws
        /// is logged, and that message is dropped.
        /// </summary>
        public void ProcessMessage(Message msg)
        {

            try
            {

                UnityEngine.Debug.Log(string.Format("receive message: {0}", Convert.ToString(msg.Type, 16).ToString()));
                MessageRoute route = CollectionHelper.Get<int, MessageRoute>(MessageRouteTable, msg.Type, null);
                if (route != null)
                {
                    route.Action(msg);
                }
                else
                {
                    UnityEngine.Debug.LogError("Route Is Null: " + Convert.ToString(msg.Type, 16));
                }


            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }

        }

        public void Resume()
        {
            _isPausingMessage = false;
        }
        public void Pause()
        {
            _isPausingMessage = true;
        }


        public bool HasTimeout
        {
            get
            {
                // Always false while TimeoutTime is MaxValue; otherwise true once the deadline has
                // passed.
                return TimeoutTime <= System.DateTime.Now;
            }
        }

        public bool IsClosed
        {
            get
            {
                // Counts as closed when there is no socket or the socket reports it is not
                // connected.
                return (SocketClient == null || SocketClient.Connection == null || !SocketClient.Connection.Connected);
            }
        }

        public void RefreshTimeoutTime()
        {
            // Restarts the eight-second window without sending anything.
            TimeoutTime = System.DateTime.Now.AddSeconds(MAX_REPLYTIME);
        }

        public void RenewRoute(int type, System.Action<Message> action)
        {
            // Stores the handler for a message type through CollectionHelper.Renew;
            // ProcessMessage(Message) finds it by that type.
            CollectionHelper.Renew(MessageRouteTable, type, new MessageRoute() { Action = action });
        }
    }

    public class MessageRoute
    {
        public System.Action<Message> Action;
    }
}
