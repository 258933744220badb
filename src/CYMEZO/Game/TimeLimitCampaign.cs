/*
 * Protobuf record holding only a campaign ID. Data loads the campaign source from the cache on
 * demand, and loads it again whenever the held copy fails validation.
 */
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class TimeLimitCampaign
    {
        [ProtoMember(1)]
        public int CampaignID;

        CampaignSource _data;

        public CampaignSource Data
        {
            get
            {
                // With a CampaignID of 0 or less, nothing is loaded and the held value is returned
                // as it is.
                if (SourceHelper.ValidateSource(_data) == false && CampaignID > 0)
                {
                    _data = SourceCache<CampaignSource>.GetSource(CampaignID);
                }
                return _data;
            }
        }
    }
}
