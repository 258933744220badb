/*
 * A protobuf record naming one friend by that gamer's Guid.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class Friend
    {
        #region Properties (1)

        [ProtoMember(1)]
        public Guid GamerID;

        #endregion Properties
    }
}
