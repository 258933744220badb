/*
 * Preallocates capacity SocketAsyncEventArgs objects that share one byte array cut into bufferSize
 * slices, and all of them report to the same completion delegate. Callers borrow slots by index:
 * Pop takes a free index from a queue and Push returns it. With capacity 4 and bufferSize 1024,
 * the array is 4096 bytes and item 2 uses offsets 2048 to 3071.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace DrasaNia.Framework
{
    internal sealed class SocketAsyncEventArgsPool
    {
        internal List<SocketAsyncEventArgs> ItemList { get; set; }
        byte[] m_Buffer;
        Queue<int> indexQueue;
        int m_bufferSize;
        internal SocketAsyncEventArgsPool(int capacity, int bufferSize,Action<object,SocketAsyncEventArgs> OnCompleted)
        {
            ItemList = new List<SocketAsyncEventArgs>(capacity);
            indexQueue = new Queue<int>(capacity);
            m_bufferSize = bufferSize;
            m_Buffer = new byte[m_bufferSize * capacity];
            for (int i = 0; i < capacity; i++)
            {
                SocketAsyncEventArgs item = new SocketAsyncEventArgs();
                item.Completed += new EventHandler<SocketAsyncEventArgs>(OnCompleted.Invoke);
                item.SetBuffer(m_Buffer, i * m_bufferSize, m_bufferSize);
                ItemList.Add(item);
                indexQueue.Enqueue(i);
            }
        }

        internal int Count
        {
            get { return ItemList.Count; }
        }

        /// <summary>
        /// Returns an index into ItemList, not the args. When every index is out, it blocks until a
        /// Push releases one.
        /// </summary>
        internal int Pop()
        {
            int item = 0;
            lock (indexQueue)
            {
                while (indexQueue.Count == 0)
                    Monitor.Wait(indexQueue);
                item = indexQueue.Dequeue();
            }
            return item;
        }
        internal void Push(int index)
        {
            // A negative index is ignored. UserToken is cleared before the index is queued, and
            // Pulse wakes one waiting Pop.
            if (index < 0) return;
            SocketAsyncEventArgs item = ItemList[index];
            lock (indexQueue)
            {
                item.UserToken = null;
                indexQueue.Enqueue(index);
                Monitor.Pulse(indexQueue);
            }
        }
    }
}
