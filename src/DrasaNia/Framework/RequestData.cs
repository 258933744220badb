/*
 * Request payloads: RequestData's protobuf contract writes only Type, VarTable and ObjectTable,
 * while Ticket, SocketToken and RawBuffer stay local; HttpRequestData is a plain holder with no
 * contract.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DrasaNia.Framework
{
	/// <summary>
	/// 基础请求的类，由MessageClient产生
	/// 经过Envoy.Deliver方法被发送出去 
	/// </summary>
	[ProtoContract]
    public class RequestData
    {
		[ProtoMember(1)]
        public int Type;

		public int Ticket;

        public SocketToken SocketToken;

		[ProtoMember(2)]
		public List<string> VarTable = new List<string>();

		[ProtoMember(3)]
        public List<byte[]> ObjectTable = new List<byte[]>();
        
        public byte[] RawBuffer;

	    public RequestData()
        {

        }

    }

    public class HttpRequestData
    {
        public SocketToken SocketToken;

        public string Method;

        public HttpMessage RawMessage;
		public List<ZinParam> ParamList = new List<ZinParam>();
    }
}
