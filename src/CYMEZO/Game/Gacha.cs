/*
 * Tracks a gamer's state for one gacha pool: daily and total draw counts, the next free-draw time,
 * a linked special activity and a free-form Vars string. The pool's definition is resolved lazily
 * from SourceCache by GachaID.
 */
using System;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 抽卡池信息
    /// </summary>
    [ProtoContract]
    public class Gacha
    {
        #region Fields (1)

        /// <summary>
        /// Not serialized; refetched from GachaID on demand.
        /// </summary>
        private GachaSource _data;

        #endregion Fields

        #region Properties (7)

        /// <summary>
        /// Protobuf tags are matched by number, not declaration order, so NextFreeTime below keeps
        /// tag 4 even though it is declared second.
        /// </summary>
        [ProtoMember(1)]
        public int GachaID;

        /// <summary>
        /// 下次免费抽卡时间
        /// </summary>
        [ProtoMember(4)]
        public DateTime NextFreeTime = DateTime.MaxValue;

        /// <summary>
        /// 当天抽取的次数
        /// </summary>
        [ProtoMember(2)]
        public int DailyTimes;

        /// <summary>
        /// 总共抽取次数
        /// </summary>
        [ProtoMember(3)]
        public int TotalTimes;

        /// <summary>
        /// 相关的指定活动
        /// </summary>
        [ProtoMember(5)]
        public Guid RelatedSpecialActivityUniqueID;

        [ProtoMember(6)]
        public string Vars;

        #endregion Properties

        #region Properties (1)

        public GachaSource Data
        {
            get
            {
                // Fetches only when the cached source fails validation and GachaID is positive.
                if (SourceHelper.ValidateSource(_data) == false && GachaID > 0)
                {
                    _data = SourceCache<GachaSource>.GetSource(GachaID);
                }

                return _data;
            }
        }

        #endregion Properties
    }
}
