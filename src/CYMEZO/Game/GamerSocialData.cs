using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    // 玩家社交功能
    [ProtoContract]
    public class GamerSocialData
    {
        // 好友清单
        [ProtoMember(1)]
        public List<Friend> FriendList = new List<Friend>();
        // 黑名单
        [ProtoMember(2)]
        public List<Guid> BlackList = new List<Guid>();
    }
}
