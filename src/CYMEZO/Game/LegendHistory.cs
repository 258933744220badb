/*
 * Tracks progress in one legend: its daily reset count, a reward flag and a per-campaign list.
 * Each campaign entry has its own reward flag and a lazily resolved LegendCampaignSource.
 */
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 传说战记挑战记录
    /// </summary>
    [ProtoContract]
    public class LegendHistory
    {
        #region Properties (4)

        [ProtoMember(1)]
        public int LegendID;

        [ProtoMember(2)]
        public int DailyResetTimes;

        [ProtoMember(3)]
        public List<LegendCampaignHistory> CampaignHistoryList = new List<LegendCampaignHistory>();

        [ProtoMember(4)]
        public bool HasRewarded;

        #endregion Properties
    }

    [ProtoContract]
    public class LegendCampaignHistory
    {
        #region Fields (1)

        /// <summary>
        /// Not serialized; refetched from LegendCampaignID on the first Data access after loading.
        /// </summary>
        private LegendCampaignSource _campaign;

        #endregion Fields

        #region Properties (3)

        [ProtoMember(1)]
        public int LegendCampaignID;

        [ProtoMember(2)]
        public bool HasRewarded;

        public LegendCampaignSource Data
        {
            get
            {
                // Fetches only when the cached source fails validation and LegendCampaignID is
                // positive.
                if (SourceHelper.ValidateSource(_campaign) == false && LegendCampaignID > 0)
                {
                    _campaign = SourceCache<LegendCampaignSource>.GetSource(LegendCampaignID);
                }

                return _campaign;
            }
        }

        #endregion Properties
    }
}
