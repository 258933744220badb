/*
 * Pairs a SocketAsyncEventArgs with an expiry time, with no behaviour.
 */
using System;
using System.Net.Sockets;

namespace DrasaNia.Framework
{
    public class SocketAsyncEventArgsItem
    {
        public SocketAsyncEventArgs EventArgs;
        public DateTime ExpireTime;
    }
}
