/*
 * One chat line for protobuf storage or transfer. It carries the sender's Guid, name, avatar and
 * level alongside the text and creation time, and IsSend is a plain flag.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class ChatMessage
    {
        #region Properties (6)

        [ProtoMember(1)]
        public Guid GamerID;

        [ProtoMember(2)]
        public string GamerName;

        [ProtoMember(3)]
        public string Content;

        [ProtoMember(4)]
        public DateTime CreateTime;

        [ProtoMember(5)]
        public string Avatar;

        [ProtoMember(6)]
        public int Level;

        [ProtoMember(7)]
        public bool IsSend;

        #endregion Properties
    }
}
