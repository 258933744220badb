/*
 * Records a gamer's counters, drop history and star level for one campaign, for protobuf storage.
 * Data resolves the matching CampaignSource lazily from SourceCache. HasAllDropped reads a marker
 * in the drop history rather than comparing counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class CampaignHistory
    {
        #region Properties (5)

        [ProtoMember(1)]
        public int CampaignID;

        /// <summary>
        /// 当天挑战次数
        /// </summary>
        [ProtoMember(2)]
        public int DailyTimes;

        /// <summary>
        /// 总挑战次数
        /// </summary>
        [ProtoMember(3)]
        public int TotalTimes;

        /// <summary>
        /// 挑战胜利次数
        /// </summary>
        [ProtoMember(4)]
        public int WinTimes;

        /// <summary>
        /// 掉落次数历史
        /// </summary>
        [ProtoMember(5)]
        public List<int> DropHistoryList = new List<int>();

        /// <summary>
        /// 当前星级
        /// </summary>
        [ProtoMember(6)]
        public int StarLevel;

        /// <summary>
        /// 每日刷新次数
        /// </summary>
        [ProtoMember(7)]
        public int DailyResetTimes;

        /// <summary>
        /// Cached CampaignSource. It is not a ProtoMember, so it is never serialized and is
        /// refetched from CampaignID on the first Data access after loading.
        /// </summary>
        private CampaignSource _campaign;

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public CampaignSource Data
        {
            get
            {
                // Fetches only when the cached source fails ValidateSource and CampaignID is
                // positive. With an ID of zero or below, the held value is returned as is, which
                // is null if nothing was ever fetched.
                if (SourceHelper.ValidateSource(_campaign) == false && CampaignID > 0)
                {
                    _campaign = SourceCache<CampaignSource>.GetSource(CampaignID);
                }

                return _campaign;
            }
        }

        /// <summary>
        /// 是否已经捕获所有畸形种
        /// </summary>
        public bool HasAllDropped
        {
            get
            {
                // An entry of -1 anywhere in DropHistoryList acts as the all-dropped marker; how
                // many other entries there are does not matter.
                return DropHistoryList.Contains(-1);
            }
        }

        #endregion Methods
    }
}
