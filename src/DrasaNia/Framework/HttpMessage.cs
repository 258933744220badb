/*
 * Holds one HTTP message built by the parser. InitHeaders reads the collected header lines to set
 * message type, method, URL, headers and content length, and the parser attaches the body bytes
 * afterwards. The ProtoMember fields (type, method, URL, headers, decoded body and content length)
 * form its protobuf-net contract. The byte-node fields, Path, ParamList, Protocol and SyncRoot are
 * not part of it.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Text;
namespace DrasaNia.Framework
{
    [ProtoContract]
    public class HttpMessage
    {
        public const string PROTOCOL = "HTTP";
        public const string CONTENT_LENGTH_HEADER = "Content-Length";
        public const string COOKIE_HEADER = "Cookie";
        public const string GET = "GET";
        public const string POST = "POST";

        [ProtoMember(1)]
        public MessageType MessageType;
        [ProtoMember(2)]
        public MethodType MethodType;
        [ProtoMember(3)]
        public string Url;
        [ProtoMember(4)]
        public Dictionary<string, string> Headers = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        [ProtoMember(5)]
        public string Body;
        public BytesNode BodyStr;
        [ProtoMember(6)]
        public int ContentLength;
        public string Path;
        internal BytesNode HeaderStr;
        public List<ZinParam> ParamList = new List<ZinParam>();
        public string Protocol;
        public object SyncRoot = new object();
        public HttpMessage()
        {
        }
        internal void InitHeaders(List<BytesLine> lines)
        {
            // Runs only while the type is still Unknown, so calling it again on an initialised
            // message changes nothing.
            if (MessageType == MessageType.Unknown)
            {
                for (int index = 0; index < lines.Count; index++)
                {
                    BytesLine line = lines[index];
                    if (index == 0)
                    {
                        string fst = line.FullString;
                        // A first line starting with "HTTP" is a status line: "HTTP/1.1 200 OK"
                        // gives Response. Anything else, such as "GET /a HTTP/1.1", is a request,
                        // and its second space-separated token, "/a", becomes Url.
                        MessageType = fst.StartsWith(PROTOCOL) ? MessageType.Response : MessageType.Request;
                        string[] statuElems = fst.Split(' ');
                        if (statuElems.Length >= 2)
                        {
                            // Methods other than GET and POST leave MethodType unchanged.
                            if (statuElems[0] == GET)
                                MethodType = MethodType.GET;
                            else if (statuElems[0] == POST)
                                MethodType = MethodType.POST;
                            Url = statuElems[1];
                        }
                    }
                    else
                    {
                        // Every line after the first needs Pos1, the colon position recorded by
                        // the parser. A line still at -1 fails the whole parse.
                        if (line.Pos1 == -1)
                            throw new System.ApplicationException("header line error:" + line.FullString);
                        Headers[line.ParamName] = line.ParamValue;
                        // The length is read again after each header line once the header is
                        // present. "Content-Length: 12" trims to 12. A non-numeric value makes
                        // int.Parse throw, and a negative value is rejected.
                        if (Headers.ContainsKey(CONTENT_LENGTH_HEADER))
                        {
                            int contentLength = int.Parse(Headers[CONTENT_LENGTH_HEADER].Trim());
                            if (contentLength < 0)
                                throw new System.ApplicationException("header line error:" + line.FullString);
                            ContentLength = contentLength;
                        }
                    }
                }
            }
        }

        public MethodType GetMethodType()
        {
            return MethodType;
        }

        public string GetUrl()
        {
            return Url;
        }

        public string GetCookie()
        {
            if (Headers.ContainsKey(COOKIE_HEADER))
            {
                return Headers[COOKIE_HEADER];
            }
            return string.Empty;
        }

        /// <summary>
        /// Decodes the raw body node as UTF-8 on each call rather than returning Body, and gives an
        /// empty string when no body arrived.
        /// </summary>
        public string GetBody()
        {
            if (BodyStr == null)
                return string.Empty;
            return System.Text.Encoding.UTF8.GetString(BodyStr.Bytes);
        }
        /// <summary>
        /// Always writes a request-style first line from the enum name and "HTTP/1.1". It then
        /// writes headers as "Name:Value" with no space, and two empty lines before the body.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(MethodType).Append(" ")
                .Append(Url).Append(" ")
                .Append("HTTP/1.1");
            sb.AppendLine();
            foreach (KeyValuePair<string, string> pair in Headers)
            {
                sb.AppendFormat("{0}:{1}", pair.Key, pair.Value);
                sb.AppendLine();
            }
            sb.AppendLine();
            sb.AppendLine();
            if (BodyStr != null)
            {
                sb.Append(System.Text.Encoding.UTF8.GetString(BodyStr.Bytes));
            }
            return sb.ToString();
        }
    }

}
