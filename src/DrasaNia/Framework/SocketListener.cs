/*
 * Runs a TCP server on one port with SocketAsyncEventArgs. Each accepted connection takes one slot
 * from a receive pool and one from a send pool, and a SocketToken carries both slot indexes, their
 * buffer offsets and the parsed incoming data. Receiving loops by posting ReceiveAsync again on
 * the same args, and every complete unit the token yields goes to OnProcessData. Sends go through
 * the token's own send slot, one at a time under IsBusy. Closing a client returns its slots to the
 * pools and raises OnDisconnect.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DrasaNia.Framework
{
    public class SocketListener
    {
        Socket listenSocket;
        SocketAsyncEventArgsPool receiveEventPool;
        SocketAsyncEventArgsPool sendEventPool;
        /// <summary>
        /// Starts signaled and is held around ProcessAccept in OnAcceptCompleted, so accepts
        /// arriving through the Completed event are handled one at a time.
        /// </summary>
        AutoResetEvent acceptLock;
        int numConnections;
        int receiveBufferSize;
        int sendBufferSize;
        /// <summary>
        /// Passed unchanged into each new SocketToken's constructor.
        /// </summary>
        public bool InitializeToken = false;
        public Action<SocketListener, SocketToken> OnConnect;
        public Action<SocketToken, byte[]> OnProcessData;
        public Action<Guid> OnDisconnect;
        public SocketMode Mode = SocketMode.Socket;
        public SocketListener(int port, int numConnections, int receiveBufferSize, int sendBufferSize)
        {
            this.numConnections = numConnections;
            this.receiveBufferSize = receiveBufferSize;
            this.sendBufferSize = sendBufferSize;
            // Pool slots are addressed by index, and ProcessAccept turns an index into a byte
            // offset as index times buffer size; for example, slot 3 with 4096-byte buffers starts
            // at offset 12288.
            this.receiveEventPool = new SocketAsyncEventArgsPool(numConnections, receiveBufferSize, OnReceiveCompleted);
            this.sendEventPool = new SocketAsyncEventArgsPool(numConnections, sendBufferSize, OnSendCompleted);
            acceptLock = new AutoResetEvent(true);
            IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, port);
            this.listenSocket = new Socket(localEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // These sizes apply to the listening socket itself, separate from the pooled buffers
            // above.
            this.listenSocket.ReceiveBufferSize = this.receiveBufferSize;
            this.listenSocket.SendBufferSize = this.sendBufferSize;
            this.listenSocket.Bind(localEndPoint);

        }

        /// <summary>
        /// Starts signaled, so the WaitOne in Start takes the signal and returns at once; accepting
        /// then carries on through completion callbacks, and Stop sets it again.
        /// </summary>
        AutoResetEvent mutex = new AutoResetEvent(true);
        public void Start()
        {
            // The backlog of pending connections equals the pool size passed to the constructor.
            this.listenSocket.Listen(this.numConnections);
            this.StartAccept(null);
            mutex.WaitOne();
        }

        private void StartAccept(SocketAsyncEventArgs acceptEventArg)
        {
            if (acceptEventArg == null)
            {
                acceptEventArg = new SocketAsyncEventArgs();
                acceptEventArg.Completed += OnAcceptCompleted;
            }
            else
            {
                // A reused args still holds the previous client's socket, and AcceptAsync needs
                // AcceptSocket empty to create a fresh one, so it is cleared before each new
                // accept.
                acceptEventArg.AcceptSocket = null;
            }
            // A false result means the accept finished synchronously and Completed will not fire,
            // so it is processed inline here.
            bool willRaiseEvent = this.listenSocket.AcceptAsync(acceptEventArg);
            if (!willRaiseEvent)
            {
                ProcessAccept(acceptEventArg);
            }
        }
        void OnAcceptCompleted(object sender, SocketAsyncEventArgs e)
        {
            acceptLock.WaitOne();
            ProcessAccept(e);
            acceptLock.Set();
        }
        //处理客户端连接
        private void ProcessAccept(SocketAsyncEventArgs e)
        {
            // A connection is set up only when the accept produced a connected socket; in every
            // case, control falls through to posting the next accept below.
            Socket connectSocket = e.AcceptSocket;
            if (connectSocket != null && connectSocket.Connected)
            {
                SocketAsyncEventArgs receiveEventArgs = null;
                try
                {

                    // The popped index is used for the args and also stored on the token, so
                    // CloseClientSocket can push the same index back later.
                    int receiveIndex = receiveEventPool.Pop();
                    receiveEventArgs = CollectionHelper.Get(receiveEventPool.ItemList, receiveIndex);
                    if (receiveEventArgs != null)
                    {
                        SocketToken token = new SocketToken(connectSocket, receiveBufferSize, InitializeToken, Mode, null);
                        token.ReceivePoolIndex = receiveIndex;
                        token.ReceiveOffset = token.ReceivePoolIndex * receiveBufferSize;
                        token.ReceiveBuffer = CollectionHelper.Get(receiveEventPool.ItemList, token.ReceivePoolIndex).Buffer;
                        // Each connection also gets a send slot at the same time, so SendData can
                        // later use it without another pool lookup.
                        token.SendPoolIndex = sendEventPool.Pop();
                        token.SendOffset = token.SendPoolIndex * sendBufferSize;
                        token.SendBuffer = CollectionHelper.Get(sendEventPool.ItemList, token.SendPoolIndex).Buffer;
                        receiveEventArgs.UserToken = token;
                        // OnConnect runs before the first receive is posted, so the handler can
                        // prepare per-connection state before any data is processed.
                        if (OnConnect != null) OnConnect(this, token);
                        bool willRaiseEvent = connectSocket.ReceiveAsync(receiveEventArgs);
                        if (!willRaiseEvent)
                        {
                            ProcessReceive(receiveEventArgs);
                        }
                    }
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("Error when processing data received from {0}:\r\n{1}", connectSocket.RemoteEndPoint, ex.ToString());
                    CloseClientSocket(receiveEventArgs);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    CloseClientSocket(receiveEventArgs);
                }
            }

            //Accept the next connection request, after a failed accept too; only a closed listener stops
            if (e.SocketError != SocketError.OperationAborted)
            {
                this.StartAccept(e);
            }
        }

        /// <summary>
        /// Only a successful receive with at least one byte takes the first branch; a zero-byte
        /// read or an error falls to the close path.
        /// </summary>
        private void ProcessReceive(SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
            {
                SocketToken token = e.UserToken as SocketToken;
                Socket socket = token.Connection;

                try
                {
                    System.Threading.Interlocked.Increment(ref receivePackageNumber);
                    // The first successful receive on a connection only sets HasClientInitialized
                    // and its bytes are not pushed, so OnProcessData sees data from the second
                    // receive onward.
                    if (token.HasClientInitialized == false)
                    {
                        token.HasClientInitialized = true;
                    }
                    else
                    {
                        token.PushData(e.Buffer, e.BytesTransferred);
                        // PushData may complete zero, one or several units; the loop hands each
                        // one to OnProcessData and calls NextData until Data is null.
                        while (token.Data != null)
                        {
                            if (OnProcessData != null)
                                OnProcessData(token, token.Data);
                            System.Threading.Interlocked.Increment(ref processPackageNumber);
                            token.NextData();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                try
                {
                    if (socket.Connected)
                    {
                        // The same args are posted again, so the slot stays with this connection
                        // until it is closed.
                        bool willRaiseEvent = socket.ReceiveAsync(e);
                        if (!willRaiseEvent)
                        {
                            ProcessReceive(e);
                        }
                    }
                    else
                    {
                        CloseClientSocket(e);
                    }
                }
                catch
                {
                    CloseClientSocket(e);
                }
            }
            else
            {
                // In HTTP mode, a final zero-byte or failed read still runs the same
                // push-and-dispatch steps while the socket reports connected; the connection is
                // closed afterwards in either mode.
                if (Mode == SocketMode.HTTP)
                {
                    SocketToken token = e.UserToken as SocketToken;
                    Socket socket = token.Connection;
                    if (socket.Connected)
                    {
                        try
                        {
                            System.Threading.Interlocked.Increment(ref receivePackageNumber);
                            if (token.HasClientInitialized == false)
                            {
                                token.HasClientInitialized = true;
                            }
                            else
                            {
                                token.PushData(e.Buffer, e.BytesTransferred);
                                while (token.Data != null)
                                {
                                    if (OnProcessData != null)
                                        OnProcessData(token, token.Data);
                                    System.Threading.Interlocked.Increment(ref processPackageNumber);
                                    token.NextData();
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
                CloseClientSocket(e);
            }

        }
        void OnReceiveCompleted(object sender, SocketAsyncEventArgs e)
        {
            // The receive pool's args only start receives, so any other operation is just logged.
            if (e.LastOperation == SocketAsyncOperation.Receive)
            {
                this.ProcessReceive(e);
                return;
            }
            Console.WriteLine("Not Receive " + e.LastOperation.ToString());
        }


        public void SendData(SocketToken token, byte[] data)
        {
            // Data larger than the slot is refused; for example, 5000 bytes with a 4096-byte send
            // buffer throws, and so does a call made while a send is still pending.
            if (data.Length > sendBufferSize || token.IsBusy) throw new InvalidOperationException("The send buffer cannot take this data now");
            Buffer.BlockCopy(data, 0, token.SendBuffer, token.SendOffset, data.Length);
            SendData(token, data.Length);
        }
        /// <summary>
        /// This overload sends bytes already placed in the token's send slice. It returns without
        /// sending if the token is busy, though sendPackageNumber is still incremented.
        /// </summary>
        public void SendData(SocketToken token, int dataLength)
        {
            if (token == null) return;
            System.Threading.Interlocked.Increment(ref sendPackageNumber);
            try
            {
                if (token.IsBusy == false)
                {
                    token.IsBusy = true;
                    SocketAsyncEventArgs sendEventArgs = CollectionHelper.Get(sendEventPool.ItemList, token.SendPoolIndex);
                    sendEventArgs.UserToken = token;
                    // SetBuffer keeps the pooled buffer and only narrows the window to this
                    // token's offset and the given length.
                    sendEventArgs.SetBuffer(token.SendOffset, dataLength);
                    bool willRaiseEvent = token.Connection.SendAsync(sendEventArgs);
                    if (!willRaiseEvent)
                    {
                        // A synchronous completion does not raise Completed, so the handler is
                        // called directly to clear IsBusy.
                        OnSendCompleted(token.Connection, sendEventArgs);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 发送数据后自动关闭连接
        /// </summary>
        public void SendData_Web(SocketToken token, byte[] data)
        {
            // Sends with a blocking Send outside the pools, then shuts down and closes the socket
            // and disposes the token, swallowing any exception.
            try
            {
                token.Connection.Send(data);
                var socket = token.Connection;
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                }
                socket.Close();
                token.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        void OnSendCompleted(object sender, SocketAsyncEventArgs e)
        {
            if (e.LastOperation == SocketAsyncOperation.Send)
            {
                System.Threading.Interlocked.Increment(ref sendCompletePackageNumber);
                try
                {
                    SocketToken token = e.UserToken as SocketToken;
                    if (token != null)
                    {
                        // Clearing IsBusy lets the next SendData call on this token proceed.
                        token.IsBusy = false;
                    }
                    // HTTP mode closes the connection after its answer; the receive on it then returns the pool slots.
                    if (Mode == SocketMode.HTTP)
                    {
                        token.Dispose();
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public void Stop()
        {
            // Closing the listener ends the pending accept with an error, and ProcessAccept stops
            // posting new accepts once it sees OperationAborted.
            listenSocket.Close();
            mutex.Set();
        }


        private void CloseClientSocket(SocketAsyncEventArgs e)
        {
            try
            {
                SocketToken token = e.UserToken as SocketToken;
                Socket socket = token.Connection;
                // The send slot index is set to -1 after it is pushed back, so a second close does
                // not return that slot again.
                if (token.SendPoolIndex >= 0)
                {
                    sendEventPool.Push(token.SendPoolIndex);
                    token.SendPoolIndex = -1;
                    token.SendOffset = -1;
                    token.SendBuffer = null;
                }
                // The receive slot is pushed back whatever its index, and the token's receive
                // fields are then reset to -1 and null.
                receiveEventPool.Push(token.ReceivePoolIndex);
                token.ReceivePoolIndex = -1;
                token.ReceiveOffset = -1;
                token.ReceiveBuffer = null;

                if (this.OnDisconnect != null)
                {
                    // OnDisconnect runs before Dispose, so the handler gets the UniqueID while the
                    // token is still intact.
                    OnDisconnect(token.UniqueID);
                }
                token.Dispose();
            }
            catch (Exception ex)
            {

            }

        }
        public void Log()
        {
            // Prints both pools' Count values, then received/processed and sent/completed counts
            // as pairs.
            Console.WriteLine("读:" + receiveEventPool.Count
                 + ", 写:" + sendEventPool.Count
                 + ", 收:" + receivePackageNumber+"/"+ processPackageNumber
                 + ", 发:" + sendPackageNumber + "/" + sendCompletePackageNumber
                 );
        }

        /// <summary>
        /// These counters are raised with Interlocked.Increment because receive and send
        /// completions can run on different threads at the same time.
        /// </summary>
        int sendPackageNumber;
        int sendCompletePackageNumber;
        int receivePackageNumber;
        int processPackageNumber;

    }
}
