/*
 * Keeps per-connection state for a socket server and provides small shared helpers: a URL builder,
 * an exception type carrying a type tag, and grid-distance extensions. SocketToken copies each
 * received chunk out of a shared receive pool and then takes one of two paths. In Socket mode it
 * appends the chunk to a growable staging buffer and cuts out length-prefixed frames. In HTTP mode
 * it feeds the chunk to an HttpParser. The caller calls PushData, reads Data, then calls NextData
 * to release that frame and pull the next one.
 */
namespace DrasaNia.Framework {
    using System;
    using System.Net.Sockets;

    public class SocketToken : IDisposable {
        private Guid _uniqueID;
        private Socket _socket;
        private SocketMode _mode;
        /// <summary>
        /// Staging buffer for Socket mode; the unconsumed bytes are those from bufferStart up to
        /// bufferEnd.
        /// </summary>
        private byte[] _buffer;
        private byte[] _data;
        private int _bufferSize;
        public DateTime LastKeepAliveTime;
        public HttpParser parser;
        public HttpMessage HttpMessage;
        private readonly int _headerLength = 4;
        private int bufferStart;
        private int bufferEnd;
        /// <summary>
        /// Length of the frame being assembled, counting its 4-byte header; zero means no header
        /// has been read yet.
        /// </summary>
        private int packageLength;
        public bool HasClientInitialized;
        public bool IsBusy;
        public bool IsDisconnect;
        public SocketToken(Socket socket, int bufferSize, bool hasInitialized = false, SocketMode mode = SocketMode.Socket, string uniqueID = null) {
            // A non-empty uniqueID must be a valid Guid string, or the Guid constructor throws.
            _uniqueID = string.IsNullOrEmpty(uniqueID) ? Guid.NewGuid() : new Guid(uniqueID);
            _socket = socket;
            _bufferSize = bufferSize;
            _buffer = new byte[_bufferSize];
            ReceivePoolIndex = -1;
            SendPoolIndex = -1;
            HasClientInitialized = hasInitialized;
            _mode = mode;
            if (mode == SocketMode.HTTP) {
                parser = new HttpParser();
                // Each request the parser completes is serialized into _data, replacing any
                // earlier result.
                parser.RequestReceived += (HttpMessage m) => {
                    _data = SerializationHelper.Serialize(m);
                };
            }
        }

        public Guid UniqueID {
            get {
                return _uniqueID;
            }
        }
        public Socket Connection {
            get {
                return _socket;
            }
        }
        public byte[] Data {
            get {
                return _data;
            }
        }

        public int ReceivePoolIndex {
            get;
            set;
        }
        public int ReceiveOffset {
            get;
            set;
        }
        public byte[] ReceiveBuffer {
            get;
            set;
        }
        public int SendPoolIndex {
            get;
            set;
        }
        public int SendOffset {
            get;
            set;
        }
        public byte[] SendBuffer {
            get;
            set;
        }

        public void PushData(byte[] data, int count) {
            switch (_mode) {
                case SocketMode.Socket:
                    if(count > 0) {
                        // A chunk that would overflow the staging buffer grows the buffer so the
                        // whole chunk is kept after the bytes already buffered.
                        if (bufferEnd + count > _buffer.Length) {
                            Array.Resize(ref _buffer, bufferEnd + count);
                        }
                        // The source offset picks this connection's slot in the shared pool
                        // buffer, which is ReceivePoolIndex times _bufferSize.
                        Buffer.BlockCopy(data, (ReceivePoolIndex * _bufferSize), _buffer, bufferEnd, count);
                        bufferEnd += count;
                        // When one chunk holds several frames, only the first goes into Data here;
                        // NextData extracts the rest.
                        ProcessData();
                    }
                    break;
                case SocketMode.HTTP:
                    byte[] tmp = new byte[count];
                    Buffer.BlockCopy(data, (ReceivePoolIndex * _bufferSize), tmp, 0, tmp.Length);
                    parser.Parse(tmp);
                    break;
            }
            // Every push, even an empty one, refreshes the time that IsTimeout checks.
            LastKeepAliveTime = DateTime.Now;
        }

        public bool ProcessData() {
            var _dataSize = bufferEnd - bufferStart;
            // A header is read only when no frame is pending, so a partly received frame keeps its
            // length across pushes.
            if (packageLength == 0 && _dataSize >= _headerLength) {
                packageLength = BitConverter.ToInt32(_buffer, bufferStart);
                // A length no larger than the header, or larger than the configured buffer size,
                // drops all staged bytes and sets IsDisconnect; growing the buffer never raises
                // this frame limit.
                if (packageLength <= _headerLength || packageLength > _bufferSize) {
                    packageLength = 0;
                    bufferStart = 0;
                    bufferEnd = 0;
                    IsDisconnect = true;
                    return false;
                }
            }
            // Example: with 12 bytes staged and a header value of 10, _data gets bytes 0 to 9
            // including the header, bufferStart becomes 10, and 2 bytes stay staged.
            if (packageLength > 0 && packageLength != _headerLength && _dataSize >= packageLength) {
                _data = new byte[packageLength];
                Buffer.BlockCopy(_buffer, bufferStart, _data, 0, packageLength);
                bufferStart += packageLength;
                packageLength = 0;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears Data, then tries the next staged frame; when none is complete it moves the
        /// leftover bytes to the front and zeroes the rest, e.g. bufferStart 10 and bufferEnd 12
        /// become 0 and 2.
        /// </summary>
        public void NextData() {
            _data = null;
            if (!ProcessData()) {
                var dataSize = bufferEnd - bufferStart;
                if(dataSize > 0) {
                    Buffer.BlockCopy(_buffer, bufferStart, _buffer, 0, dataSize);
                }
                Array.Clear(_buffer, dataSize, (_buffer.Length - dataSize));
                bufferStart = 0;
                bufferEnd = dataSize;
            }
        }
        public void Dispose() {
            // Errors from Shutdown are swallowed so that Close in the finally block still runs.
            try {
                if (Connection != null && Connection.Connected) {
                    Connection.Shutdown(SocketShutdown.Both);
                }
            } catch (Exception) { }
            finally {
                Connection.Close();
            }
        }
        /// <summary>
        /// The timeout is in seconds: a last push at 12:00:00 with a value of 30 counts as timed
        /// out after 12:00:30.
        /// </summary>
        public bool IsTimeout(int _timeoutTime) {
            return LastKeepAliveTime.AddSeconds(_timeoutTime) < DateTime.Now;
        }
    }
}
namespace DrasaNia.Framework {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Pairs a Guid key with a time stamp.
    /// </summary>
    public class UpdateItem {
        public Guid Key;
        public DateTime UpdateTime;
    }

}
namespace DrasaNia.Framework {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// ToUrl reads only the builder; ParamList and PostData are not folded into the returned
    /// string.
    /// </summary>
    public class ZinUrl {
        private RequestMode _mode;
        private StringBuilder _url = new StringBuilder();
        public List<ZinParam> ParamList = new List<ZinParam>();
        public string PostData;
        public string QueryChar = "?";
        public ZinUrl(string url, RequestMode mode = RequestMode.GET) {
            _mode = mode;
            _url.Append(url);
        }
        public RequestMode GetMode() {
            return _mode;
        }
        public void AddParam(string param, object value, int flag = 0) {
            // A null value is stored as an empty string.
            ParamList.Add(new ZinParam() { Key = param, Value = value != null ? value.ToString() : string.Empty, Flag = flag });
        }
        /// <summary>
        /// 生成完整的Http Query.
        /// </summary>
        public string ToUrl(string param = "") {
            // The query is appended to the stored builder itself, so each later call with a
            // non-empty param appends again.
            if (!string.IsNullOrEmpty(param)) {
                _url.Append(QueryChar).Append(param);
            }
            return _url.ToString();
        }
    }
    public class ZinParam {
        public string Key;
        public string Value;
        public int Flag;

        public ZinParam() { }
        public ZinParam(string key, string value) {
            Key = key;
            Value = value;
        }
    }
}
namespace DrasaNia.Framework {
    using System;
    using System.Linq;
    using System.Text;

    ///<summary>
    ///异常基类
    ///</summary>
    public class ZinException : ApplicationException {
        private string _exceptionType;
        /// <summary>
        /// Only the two-argument constructor sets _message, so Message is null after the other
        /// constructors.
        /// </summary>
        public override string Message { get { return _message; } }
        private string _message;
        public ZinException() {
            _exceptionType = string.Empty;
        }
        public ZinException(object type) {
            // A null type throws NullReferenceException here.
            _exceptionType = type.ToString();
        }
        public ZinException(object type, string message) : base(message) {
            _exceptionType = type.ToString();
            _message = message;
        }
        public string ExceptionType {
            get { return _exceptionType; }
        }
        public override string ToString() {
            return string.Format("{0} {1}", _exceptionType, _message);
        }
    }
}
namespace DrasaNia.Framework {
    using System;

    public static class LocationHelper {
        /// <summary>
        /// Manhattan distance: from (1,2) to (4,0) is 3 + 2 = 5.
        /// </summary>
        public static int GetRange(this ILocation self, ILocation target) {
            return Math.Abs(self.X - target.X) + Math.Abs(self.Y - target.Y);
        }

        public static bool IsNear(this ILocation self, ILocation target, int range = 1) {
            return self.GetRange(target) <= range;
        }

        /// <summary>
        /// Checks a square instead of a diamond: (1,2) and (2,3) are surrounding at range 1, but
        /// IsNear is false because their Manhattan distance is 2.
        /// </summary>
        public static bool IsSurround(this ILocation self, ILocation target, int range = 1) {
            return Math.Abs(self.X - target.X) <= range && Math.Abs(self.Y - target.Y) <= range;
        }
    }
}
