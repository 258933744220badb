using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    // 公告功能
    [ProtoContract]
    public class Announcement
    {
        // 公告ID
        [ProtoMember(1)]
        public int Index;
        // 公告类型
        [ProtoMember(2)]
        public AnnouncementType Type;
        // 公告内容
        [ProtoMember(3)]
        public string Content;
        // 公告间隔
        [ProtoMember(4)]
        public int Period;
        // 公告结束时间
        [ProtoMember(5)]
        public DateTime EndTime;
        // 上次公告时间（定时播放，基于DateTime的计时器）
        [ProtoMember(6)]
        public DateTime LastUpdateTime;
    }
}
