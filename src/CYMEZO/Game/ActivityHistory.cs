/*
 * Protobuf record pairing an activity ID with a daily count.
 */
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class ActivityHistory
    {
        [ProtoMember(1)] public int ActivityID;
        [ProtoMember(2)] public int DailyNumber;
    }
}
