/*
 * Protobuf-serializable configuration record with an id, a name, a text list, a sort order,
 * rewards, a drop group, level and hero requirements, and display drops. It meets ISource by
 * mapping SourceID to LegendID and SourceName to Name. Description has no backing field: it is
 * read and written through TranslationHelper under the key "D". MaxCampaignNumber counts the
 * LegendCampaignSource records in SourceCache that share this LegendID, and caches the count after
 * the first read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class LegendSource : ISource, ILanguage, ICommonRequirement
    {
        /// <summary>
        /// The three lists are created empty so that a new instance never holds null lists before
        /// deserialization or editing fills them.
        /// </summary>
        public LegendSource()
        {
            TextList = new List<TagText>();
            RewardList = new List<GameValue>();
            DisplayDropList = new List<ItemDrop>();
        }

        #region Properties

        [SourceField(Title = "列传编号")]
        [ProtoMember(1)]
        public int LegendID { get; set; }

        [SourceField(Title = "战役名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [SourceField(Title = "排序")]
        [ProtoMember(4)]
        public int SortOrder { get; set; }

        [SourceField(Title = "奖励列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameValue))]
        [ProtoMember(5)]
        public List<GameValue> RewardList { get; set; }

        [SourceField(Title = "随机掉落组")]
        [ProtoMember(6)]
        public int ItemDropGroupID { get; set; }

        [SourceField(Title = "需求等级")]
        [ProtoMember(7)]
        public int RequireLevel { get; set; }

        [SourceField(Title = "需要武将")]
        [ProtoMember(8)]
        public int RequireHeroID { get; set; }

        [SourceField(Title = "显示掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
        [ProtoMember(9)]
        public List<ItemDrop> DisplayDropList { get; set; }

        /// <summary>
        /// SourceStatus has no ProtoMember, so it is left out of the protobuf payload and exists
        /// only on the SourceField side.
        /// </summary>
        [SourceField(Order = 0, Title = "发布状态")]
        public SourceStatus SourceStatus { get; set; }

        #endregion


        #region ISource members

        /// <summary>
        /// SourceID is an alias for LegendID, so setting it changes LegendID too.
        /// </summary>
        public int SourceID
        {
            get { return LegendID; }
            set { LegendID = value; }
        }

        public string SourceName
        {
            get { return Name; }
        }

        public int SourceVersion { get; set; }

        public void Initialize()
        {
        }
        #endregion


        public string Description
        {
            get { return TranslationHelper.LoadText(this,"D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }

        /// <summary>
        /// A value of -1 means the count has not been computed yet; any real count is 0 or more, so
        /// it is cached after the first read.
        /// </summary>
        private int _maxCampaignNumber = -1;
        public int MaxCampaignNumber
        {
            get
            {
                // Example: if three LegendCampaignSource entries carry LegendID 5, the first read
                // stores 3 and later reads return 3 without scanning again, even if the cache or
                // LegendID changes afterwards.
                if (_maxCampaignNumber < 0)
                {
                    _maxCampaignNumber = SourceCache<LegendCampaignSource>.GetSourceList().Count(c => c.LegendID == LegendID);
                }

                return _maxCampaignNumber;
            }
        }
    }
}
