/*
 * Holds a daily use count per item CategoryID as a protobuf record.
 */
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 道具使用历史
    /// </summary>
    [ProtoContract]
    public class ItemUseHistory
    {
        #region Properties (2)

        [ProtoMember(1)]
        public int CategoryID;

        [ProtoMember(2)]
        public int DailyNumber;

        #endregion Properties
    }
}
