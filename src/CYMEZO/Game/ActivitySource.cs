/*
 * Holds the configuration record for one timed activity. It is serialized with protobuf-net, and
 * the editor titles come from the SourceField attributes. The constructor starts all three lists
 * empty. Initialize reorders the effects by their Order value. Description stores its text through
 * TranslationHelper under the key "D" rather than in a field of this class, and IsAllDay is worked
 * out from Duration.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;
using System;
using UnityEngine;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class ActivitySource : ISource, ILanguage, ICommonRequirement
    {
        /// <summary>
        /// A fresh instance gets empty TextList, EffectList and PeriodList, so callers can add
        /// items without a null check.
        /// </summary>
        public ActivitySource()
        {
            this.TextList = new List<TagText>();
            this.EffectList = new List<GameEffect>();
            this.PeriodList = new List<Period>();
        }

        [SourceField(Title = "活动编号")]
        [ProtoMember(1)]
        public int ActivityID { get; set; }

        [SourceField(Title = "活动名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [SourceField(Title = "活动类型")]
        [ProtoMember(4)]
        public ActivityType Type { get; set; }

        /// <summary>
        /// The note says this value is only for display, in minutes, with -1 meaning all day.
        /// IsAllDay treats any negative value as all day, and 0 is not all day.
        /// </summary>
        [SourceField(Title = "持续时间", Note = "仅用于显示从几点到几点（单位：分钟），-1代表全天")]
        [ProtoMember(5)]
        public int Duration { get; set; }

        [SourceField(Title = "开始时间")]
        [ProtoMember(6)]
        public int StartTime { get; set; }

        [SourceField(Title = "报名结束时间", Note = "超过结束时间即无法参加")]
        [ProtoMember(7)]
        public int PrepareEndTime { get; set; }

        [SourceField(Title = "效果列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameEffect))]
        [ProtoMember(8)]
        public List<GameEffect> EffectList { get; set; }

        [SourceField(Title = "需求等级")]
        [ProtoMember(9)]
        public int RequireLevel { get; set; }

        [SourceField(Title = "每日最大次数")]
        [ProtoMember(10)]
        public int MaxDailyNumber { get; set; }

        [SourceField(Title = "活动日期(周)", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Period))]
        [ProtoMember(11)]
        public List<Period> PeriodList { get; set; }

        [SourceField(Title = "关联编号")]
        [ProtoMember(12)]
        public int RelatedID { get; set; }

        [SourceField(Title = "允许自由进入")]
        [ProtoMember(13)]
        public bool EnableJoinFree { get; set; }

        /// <summary>
        /// SourceID is another name for ActivityID, so reading or writing either one touches the
        /// same value.
        /// </summary>
        public int SourceID
        {
            get { return ActivityID; }
            set { ActivityID = value; }
        }

        public string SourceName
        {
            get { return Name; }
        }
        /// <summary>
        /// SourceStatus and SourceVersion have no ProtoMember, so protobuf does not carry them. The
        /// editor still lists SourceStatus, at Order 0.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus
        {
            get;
            set;
        }
        public int SourceVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Swaps EffectList for a new list sorted ascending by each effect's Order. OrderBy is
        /// stable, so effects with equal Order keep their stored sequence. For example, orders 3,
        /// 1, 3 become 1, 3, 3.
        /// </summary>
        public void Initialize()
        {
            this.EffectList = this.EffectList.OrderBy(e => e.Order).ToList();
        }
        public string Description
        {
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }
        /// <summary>
        /// With Duration -1 this is true. With 0 or 120 it is false.
        /// </summary>
        public bool IsAllDay
        {
            get { return this.Duration < 0; }
        }
    }
}
