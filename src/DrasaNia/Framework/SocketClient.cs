/*
 * Connects one IPv4 TCP socket to a fixed endpoint and drives it with SocketAsyncEventArgs. The
 * constructor resolves the address and binds a receive args to a SocketToken that has its own
 * buffer. Start connects, and a successful connect posts the first receive. Each completed receive
 * then pushes bytes into the token, passes every complete unit to OnProcessData and posts the next
 * receive. Each send uses a fresh args. A failed connect, a failed or empty receive, or an
 * exception while receiving ends in Dispose.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace DrasaNia.Framework
{
    public class SocketClient : IDisposable
    {
        public Guid ClientID;
        Socket _socket;
        IPEndPoint _ipEndPoint;
        SocketAsyncEventArgs _connectArgs;
        SocketAsyncEventArgs _readEventArgs;
        public Action<Guid,byte[]> OnReceiveData;
        public Action<SocketToken, byte[]> OnProcessData;
        public Action<SocketAsyncEventArgs, byte[]> OnSendData;
        public Action<SocketAsyncEventArgs,Exception> OnError;
        public Action OnConnect;
        public Action OnDisconnect;
        public int SendCount;
        public int ReceiveCount;
        public SocketClient(Guid clientID, string ip, int port, int bufferSize,bool hasInitialized=false)
        {
            ClientID = clientID;
            _socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SocketToken token = new SocketToken(_socket, bufferSize, false, SocketMode.Socket,clientID.ToString());
            token.ReceivePoolIndex = 0;
            token.ReceiveOffset = 0;
            token.ReceiveBuffer = new byte[bufferSize];
            token.HasClientInitialized =hasInitialized;

            _readEventArgs = new SocketAsyncEventArgs();
            _readEventArgs.UserToken = token;
            _readEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnReceiveCompleted);
            _readEventArgs.SetBuffer(token.ReceiveBuffer, 0, bufferSize);

            _connectArgs = new SocketAsyncEventArgs();
            _connectArgs.UserToken = token;
            _connectArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnectCompleted);
            // A host that is not a literal address is resolved by DNS. Its first IPv4 address is
            // used, or the first address of any family when none is IPv4.
            if (!IPAddress.TryParse(ip, out IPAddress address))
            {
                IPAddress[] addressList = Dns.GetHostEntry(ip).AddressList;
                address = Array.Find(addressList, a => a.AddressFamily == AddressFamily.InterNetwork) ?? addressList[0];
            }
            _ipEndPoint = new IPEndPoint(address, port);
        }

        public Socket Connection { get { return _socket; } }

        public void Start()
        {
            _connectArgs.RemoteEndPoint = _ipEndPoint;
            bool willRaiseEvent = _socket.ConnectAsync(_connectArgs);
            // ConnectAsync returns false when it finished synchronously and then raises no
            // Completed event, so the handler is called directly. The receive and send calls below
            // follow the same rule.
            if (!willRaiseEvent) OnConnectCompleted(_socket, _connectArgs);
        }

        void OnConnectCompleted(object sender, SocketAsyncEventArgs e)
        {
            // A failed connect only disposes the client and does not raise OnError.
            if (_socket.Connected)
            {
                bool willRaiseEvent = _socket.ReceiveAsync(_readEventArgs);
                if (!willRaiseEvent) ProcessReceive(_readEventArgs);
                if (OnConnect != null) OnConnect();
            }
            else
            {
                Dispose();
            }
        }

        private void ProcessReceive(SocketAsyncEventArgs e)
        {
            try
            {
                if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
                {
                    SocketToken token = e.UserToken as SocketToken;
                    Socket socket = token.Connection;
                    // With hasInitialized false, the first received chunk only sets the flag and
                    // is not passed to the token.
                    if (token.HasClientInitialized == false)
                    {
                        token.HasClientInitialized = true;
                    }
                    else
                    {
                        token.PushData(e.Buffer, e.BytesTransferred);
                        // Data stays non-null while the token holds a complete unit, and NextData
                        // moves to the next one. OnProcessData is called without a null check, so
                        // it must be assigned before data arrives.
                        while (token.Data != null)
                        {
                            OnProcessData(token, token.Data);
                            token.NextData();
                        }
                    }
                    bool willRaiseEvent = socket.ReceiveAsync(e);
                    if (!willRaiseEvent) ProcessReceive(e);
                }
                else
                {
                    Dispose();
                }
            }
            catch (System.Exception ex)
            {
                if (OnError != null) OnError(e, ex);
                // A read on a socket closed meanwhile ends the connection, as a closed read does.
                if (_socket != null) Dispose();
            }

        }

        void OnReceiveCompleted(object sender, SocketAsyncEventArgs e)
        {
            // Counts only receives completed through the event. Synchronous completions handled
            // directly in ProcessReceive are not counted.
            ReceiveCount++;
            if (e.LastOperation == SocketAsyncOperation.Receive)
            {
                ProcessReceive(e);
            }
        }

        public void SendAsyncData(byte[] data)
        {
            // Each send gets its own args, which is disposed in OnSendCompleted. The data array is
            // used in place, so it should not change until the send completes.
            SocketAsyncEventArgs e = new SocketAsyncEventArgs();
            e.Completed += new EventHandler<SocketAsyncEventArgs>(OnSendCompleted);
            e.SetBuffer(data, 0, data.Length);
            bool willRaiseEvent = _socket.SendAsync(e);
            if (!willRaiseEvent) OnSendCompleted(_socket, e);
        }
        void OnSendCompleted(object sender, SocketAsyncEventArgs e)
        {
            System.Threading.Interlocked.Increment(ref SendCount);
            // OnSendData runs for any completed send, with null as data. SocketError is not
            // checked here, so the handler must read it from e.
            if (e.LastOperation == SocketAsyncOperation.Send)
            {
                if (OnSendData != null) OnSendData(e, null);
            }
            e.Dispose();
        }


        public void Dispose()
        {
            // Repeated calls return at once, because the socket is nulled in finally.
            if (_socket == null) return;
            try
            {
                if (_socket.Connected)
                {
                    _socket.Shutdown(SocketShutdown.Both);
                }
                // OnDisconnect runs inside the try, so an exception from it is swallowed, and the
                // socket is closed either way.
                if (OnDisconnect != null) OnDisconnect();
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                _socket.Close();
                _socket = null;
            }
        }

        /// <summary>
        /// True after Dispose, since Connection is then null, or whenever the socket reports it is
        /// not connected.
        /// </summary>
        public bool IsClosed { get { return Connection == null || Connection.Connected == false; } }
    }
}
