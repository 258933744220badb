/*
 * Forms a singly linked chain of slices, each a start-inclusive, end-exclusive range over a byte
 * array that several nodes may share. CutNew and Cut narrow or split ranges without copying, while
 * Bytes and GetString walk from a node through Next to the end of the chain, copying or decoding
 * each slice in turn.
 */
#region

using System.Collections.Generic;
using System.Text;

#endregion

namespace DrasaNia.Framework
{
    /// <summary>
    /// 文件共享链表节点,该bytes可以和其他的bytes进行共享
    /// </summary>
    public class BytesNode
    {
        private readonly byte[] _bytes;
        public BytesNode Next;
        private int _start; //起始位置
        private int _end;//结束位置
        /// <param name="bs">要分享的Bytes</param>
        public BytesNode(byte[] bs)
        {
            _bytes = bs;
            _start = 0;
            _end = bs.Length;
        }

        private BytesNode(byte[] bs,int start,int end)
        {
            _bytes = bs;
            _start = start;
            _end = end;
        }

        /// <summary>
        /// 取部分数据
        /// </summary>
        /// <param name="preNode">前一个节点</param>
        /// <param name="start">开始字节</param>
        /// <param name="end">结束字节</param>
        /// <returns></returns>
        public BytesNode CutNew(BytesNode preNode,int start, int end)
        {
            // The new node shares this node's array, is linked after preNode when one is given,
            // and points to this node's successor, so passing this node's predecessor as preNode
            // puts the new node in this node's place.
            var node = new BytesNode(_bytes,start,end);
            if(preNode!=null)
            {
                preNode.Next = node;
            }
            node.Next = Next;
            return node;
        }

        /// <summary>
        /// Changes only this node's range in place; other nodes over the same array keep their own
        /// ranges.
        /// </summary>
        public void Cut(int start,int end)
        {
            _start = start;
            _end = end;
        }


        /// <summary>
        /// 开始位置
        /// </summary>
        public int Start
        {
            get { return _start; }
        }

        /// <summary>
        /// 结束位置
        /// </summary>
        public int End
        {
            get { return _end; }
        }

        public int Length
        {
            get { return _end - _start; }
        }


        /// <summary>
        /// 获取字节内容
        /// </summary>
        public byte[] Value
        {
            get { return _bytes; }
        }

        /// <summary>
        /// 获取本节点及其下级节点的所有Bytes
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                var list = new List<byte>();
                for (var n = this; n != null; n = n.Next)
                {
                    var bytes = new byte[n.Length];
                    // Each slice is copied from Start for Length bytes, so a range of 3 to 7 adds
                    // 4 bytes.
                    System.Array.Copy(n.Value,n.Start,bytes,0,n.Length);
                    list.AddRange(bytes);
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// 获取本节点及其下级节点的所有字符串
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
            return GetString(Encoding.UTF8);
        }

        public string GetString(Encoding encoding)
        {
            // One decoder is reused across all nodes, so a multi-byte character split between two
            // slices is still decoded as one character.
            var decoder = encoding.GetDecoder();
            var str = new StringBuilder();
            for (var n = this; n != null; n = n.Next)
            {
                var charArray = new char[decoder.GetCharCount(n.Value, n.Start, n.Length)];
                decoder.GetChars(n.Value, n.Start, n.Length, charArray, 0);
                str.Append(charArray);
            }

            return str.ToString();
        }
    }
}
