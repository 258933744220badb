/*
 * Schedules one campaign between StartTime and EndTime and loads its source data when first read.
 */
using System;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    // 征途入口功能：多征途系统
    [ProtoContract]
    public class CampaignEntry
    {
        // 征途入口
        [ProtoMember(1)]
        public int CampaignID;
        // 开始时间
        [ProtoMember(2)]
        public DateTime StartTime;
        // 结束时间
        [ProtoMember(3)]
        public DateTime EndTime;

        // 征途数据
        private CampaignSource _campaign;
        public CampaignSource Data
        {
            get
            {
                // Reloads when the cached source fails SourceHelper.ValidateSource, but only for a
                // positive CampaignID; otherwise the cached value, null at first, is returned as
                // it is.
                if (!SourceHelper.ValidateSource<CampaignSource>(_campaign) && this.CampaignID > 0)
                {
                    _campaign = SourceCache<CampaignSource>.GetSource(CampaignID);
                }
                return _campaign;
            }
        }

        // 过期判定
        public bool HasExpired { get { return DateTime.Now >= EndTime; } }
    }
}
