using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    // 通天塔英雄
    [ProtoContract]
    public class TowerHero
    {
        // 唯一ID
        [ProtoMember(1)]
        public Guid HeroID;
        // 当前血量（0表示死亡）
        [ProtoMember(2)]
        public int HP;
    }
}
