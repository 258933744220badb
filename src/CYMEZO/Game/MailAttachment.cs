/*
 * Carries one reward addressed to a gamer on a given server, identified by GamerID and Username,
 * with a unique code and an SDKTag, as a protobuf record.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class MailAttachment
    {
        #region Properties (6)

        [ProtoMember(1)]
        public int ServerID;

        [ProtoMember(2)]
        public string UniqueCode;

        [ProtoMember(3)]
        public Guid GamerID;

        [ProtoMember(4)]
        public Reward Reward;

        [ProtoMember(5)]
        public string Username;

        [ProtoMember(6)]
        public string SDKTag;

        #endregion Properties
    }
}
