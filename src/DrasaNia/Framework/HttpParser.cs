/*
 * Parses HTTP messages incrementally from raw byte chunks. The chunks are linked into a BytesNode
 * chain, which is scanned for the CRLF CRLF that ends a header block, splitting header lines as it
 * goes. Each header block becomes an HttpMessage and is cut off the chain, and then Content-Length
 * body bytes are taken from what follows. When too few bytes have arrived, _waitParseBody is set
 * and the next Parse retries the body. Finished requests go to RequestReceived, exceptions go to
 * Error, and a lock serialises Parse calls.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Text;
namespace DrasaNia.Framework
{

    /// <summary>
    /// A position in the chain: a node and an index into its Value array, here the final LF of a
    /// header block.
    /// </summary>
    internal class NodeIndex
    {
        private BytesNode _node;
        private int _index;
        public NodeIndex(BytesNode node, int index)
        {
            _node = node;
            _index = index;
        }

        public BytesNode Node
        {
            get
            {
                return _node;
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
        }
    }

    public class HttpParser
    {
        private HttpMessage _currentMessage;
        /// <summary>
        /// Head of the bytes not yet consumed. After a message is cut off, it points at whatever
        /// followed that message.
        /// </summary>
        private BytesNode _headerNode;
        private BytesNode _tailNode;

        private BytesLine _line = new BytesLine(Encoding.ASCII);
        private List<BytesLine> _lines = new List<BytesLine>();
        /// <summary>
        /// True while a message's headers are parsed but fewer than Content-Length body bytes have
        /// arrived.
        /// </summary>
        private bool _waitParseBody;
        private object _syncRoot = new object();

        public event Action<HttpMessage> RequestReceived;
        public event Action<Exception> Error;

        public HttpParser()
        {
        }

        /// <summary>
        /// The chunk is appended first, then either the pending body is retried or headers are
        /// searched for. fireEvent raises a finished request. The second ReadHeaders then catches
        /// further messages that followed a body completed within this same chunk.
        /// </summary>
        public void Parse(byte[] tempBuffer)
        {
            lock (_syncRoot)
            {
                try
                {
                    SetNodes(tempBuffer);
                    if (_waitParseBody)
                    {
                        ReadBody(_currentMessage);
                    }
                    else
                    {
                        ReadHeaders();
                    }
                    fireEvent();
                    if (!_waitParseBody)
                    {
                        ReadHeaders();
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions are passed to Error and not rethrown, and the chain and pending
                    // state are left as they were.
                    if (Error != null) Error(ex);
                }
            }
        }

        private void ReadHeaders()
        {
            NodeIndex nodeIndex = ContainsHeaderEndToken(_headerNode);
            while (nodeIndex != null)
            {
                // For each terminator found, the header bytes stay on the message as HeaderStr.
                // The head moves to the byte after the final LF, and the found node is cut at that
                // LF and detached, so HeaderStr ends there.
                _currentMessage = new HttpMessage();
                _currentMessage.HeaderStr = _headerNode;
                _headerNode = nodeIndex.Node.CutNew(null, nodeIndex.Index + 1, nodeIndex.Node.Value.Length);
                nodeIndex.Node.Cut(nodeIndex.Node.Start, nodeIndex.Index);
                nodeIndex.Node.Next = null;

                _currentMessage.InitHeaders(_lines);
                _lines.Clear();
                ReadBody(_currentMessage);
                // An incomplete body stops the loop and keeps _currentMessage for the next Parse.
                if (_waitParseBody == true)
                {
                    break;
                }
                fireEvent();
                nodeIndex = ContainsHeaderEndToken(_headerNode);
            }
        }
        private void fireEvent()
        {
            // Nothing is raised while a body is pending. Responses are dropped without an event,
            // and only requests reach RequestReceived.
            if (!_waitParseBody)
            {
                if (_currentMessage == null) return;
                if (_currentMessage.MessageType == MessageType.Request)
                {
                    if (RequestReceived != null)
                        RequestReceived(_currentMessage);
                }
                _currentMessage = null;
            }
        }
        private void ReadBody(HttpMessage message)
        {
            // A message with no Content-Length, or with zero, is complete at once and has no body.
            if (message.ContentLength == 0)
            {
                _waitParseBody = false;
                return;
            }
            int totalLength = 0;
            int endIndex = 0;
            bool isStart = true;
            BytesNode current = _headerNode;
            BytesNode last = current;
            while (current != null)
            {
                totalLength += current.Length;
                // endIndex is an index into the node's array. If the body ends in the first node,
                // it is Start plus the length, so Start 4 and ContentLength 6 give 10. Otherwise
                // it counts from that node's length: nodes of 10 and 8 bytes with ContentLength 15
                // reach 18, so endIndex = 8 - 3 = 5.
                if (totalLength >= message.ContentLength)
                {
                    if (isStart)
                    {
                        endIndex = current.Start + message.ContentLength;
                    }
                    else
                    {
                        endIndex = current.Length - (totalLength - message.ContentLength);
                    }
                    break;
                }
                isStart = false;
                last = current;
                current = current.Next;
            }
            // The body is the chain from the head through the cut node, and the rest of that node
            // becomes the new head. When bytes are short nothing is cut, and the next Parse walks
            // again from the head.
            if (totalLength >= message.ContentLength)
            {
                current.Cut(current.Start, endIndex);
                message.BodyStr = _headerNode;
                message.Body = message.BodyStr.GetString(Encoding.UTF8);
                _headerNode = current.CutNew(null, endIndex, current.Value.Length);

                current.Next = null;
                _waitParseBody = false;
            }
            else
            {
                _waitParseBody = true;
            }
        }

        private void SetNodes(byte[] tempBuffer)
        {
            BytesNode node = new BytesNode(tempBuffer);

            // The first chunk is both head and tail. Later chunks are linked after the tail.
            if (_headerNode == null)
            {
                _tailNode = _headerNode = node;
            }
            else if (_headerNode.Next == null)
            {
                _headerNode.Next = node;
                _tailNode = node;
            }
            else if (_tailNode != null)
            {
                _tailNode.Next = node;
                _tailNode = node;
            }
        }

        internal NodeIndex ContainsHeaderEndToken(BytesNode node)
        {
            // No search happens while a body is pending, because the head then holds body bytes.
            if (_waitParseBody) return null;
            // Each scan restarts at the head, so lines from an earlier unfinished scan are
            // discarded and rebuilt.
            _lines.Clear();
            bool hasFirstR = false;
            bool hasFirstN = false;
            // current is the next byte expected in the CR (13) / LF (10) sequence. hasFirstN is
            // set by a matched CR, and hasFirstR by the LF after it.
            byte current = 13;
            BytesNode last = null;
            int index = -1;
            while (node != null)
            {
                int end = node.End;
                byte[] bytes = node.Value;
                for (int i = node.Start; i < end; i++)
                {
                    index++;
                    byte value = bytes[i];
                    // A line longer than the line buffer aborts the parse through Error.
                    if (index >= _line.Bytes.Length)
                        throw new System.ApplicationException("header line too long");
                    _line.Bytes[index] = value;
                    _line.Size = index;
                    if (value == 58)
                        _line.Pos1 = index;
                    if (hasFirstR || hasFirstN)
                    {
                        // After a CRLF, a byte other than CR ends the line, and that byte becomes
                        // byte 0 of the next line. Any other mismatch only clears both flags.
                        if (value != current)
                        {
                            if (hasFirstN && hasFirstR)
                            {
                                _lines.Add(_line);
                                _line = new BytesLine();
                                _line.Bytes[0] = value;
                                index = 0;
                            }
                            hasFirstN = false;
                            hasFirstR = false;
                        }
                    }
                    if (value == current)
                    {
                        if (current == 13)
                        {
                            hasFirstN = true;
                            current = 10;
                        }
                        else if (current == 10)
                        {
                            if (hasFirstR == false)
                            {
                                current = 13;
                                hasFirstR = true;
                            }
                            else
                            {
                                // CRLF CRLF ends the header block. The last line is stored, and
                                // the returned position is that final LF.
                                _line.Size--;
                                _lines.Add(_line);
                                _line = new BytesLine();
                                _line.Bytes[0] = value;
                                index = 0;
                                return new NodeIndex(node, i);
                            }
                        }
                    }
                }
                last = node;
                node = node.Next;
            }
            return null;
        }

    }
}
