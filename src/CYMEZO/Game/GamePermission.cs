/*
 * Lists the integer permission codes granted to one gamer, keyed by GamerID, as a protobuf record.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class GamePermission
    {
        #region Properties (2)

        [ProtoMember(1)]
        public Guid GamerID;

        [ProtoMember(2)]
        public List<int> PermissionList = new List<int>();

        #endregion Properties
    }
}
