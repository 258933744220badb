/*
 * Holds the configuration record for one campaign stage: the battle it runs, its energy cost, hero
 * and item drops, rewards, weekly periods with start time and duration, level, fighting-power and
 * earlier-campaign requirements, rules, and its place in a chapter. It implements IBattle,
 * ICommonRequirement and ICategoryItem as well as ISource and ILanguage. IsTimeLimit is worked out
 * from Type, and IsAllDay from Duration. Description text is stored through TranslationHelper
 * under the key "D".
 */
using ProtoBuf;
using System.Collections.Generic;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class CampaignSource : IBattle, ISource, ICommonRequirement, ILanguage, ICategoryItem
    {
        /// <summary>
        /// All seven lists start empty, so an unedited campaign has no drops, rewards, periods,
        /// prerequisites or rules rather than nulls.
        /// </summary>
        public CampaignSource()
        {
            this.TextList = new List<TagText>();
            this.HeroDropList = new List<ItemDrop>();
            this.ItemDropList = new List<ItemDrop>();
            this.RewardList = new List<GameValue>();
            this.PeriodList = new List<Period>();
            this.RequireCampaignList = new List<int>();
            this.RuleList = new List<CampaignRule>();
        }
        [SourceField(Title = "战役编号")]
        [ProtoMember(1)]
        public int CampaignID { get; set; }
        [SourceField(Title = "战役名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }
        /// <summary>
        /// CategoryID is titled as the campaign chapter, and ChapterID further down as the small
        /// chapter. They are separate fields and neither is derived from the other.
        /// </summary>
        [SourceField(Title = "战役章节")]
        [ProtoMember(4)]
        public int CategoryID { get; set; }
        [SourceField(Title = "排序")]
        [ProtoMember(5)]
        public int SortOrder { get; set; }
        [SourceField(Title = "战役类型")]
        [ProtoMember(6)]
        public CampaignType Type { get; set; }
        [SourceField(Title = "战役前缀")]
        [ProtoMember(7)]
        public string Prefix { get; set; }
        /// <summary>
        /// Titled as the corresponding battle. BattleSource exposes its BattleID as its SourceID.
        /// </summary>
        [SourceField(Title = "对应战斗")]
        [ProtoMember(8)]
        public int BattleID { get; set; }
        [SourceField(Title = "消耗体力")]
        [ProtoMember(9)]
        public int CostEnergy { get; set; }
        /// <summary>
        /// Hero drops and item drops share the ItemDrop type and differ only by which list holds
        /// them.
        /// </summary>
        [SourceField(Title = "武将掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
        [ProtoMember(10)]
        public List<ItemDrop> HeroDropList { get; set; }
        [SourceField(Title = "装备掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
        [ProtoMember(11)]
        public List<ItemDrop> ItemDropList { get; set; }
        [SourceField(Title = "奖励列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameValue))]
        [ProtoMember(12)]
        public List<GameValue> RewardList { get; set; }
        [SourceField(Title = "活动日期(周)", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Period))]
        [ProtoMember(13)]
        public List<Period> PeriodList { get; set; }
        [SourceField(Title = "开启时间")]
        [ProtoMember(14)]
        public int StartTime { get; set; }
        /// <summary>
        /// IsAllDay counts 0 as all day here as well as negatives. This differs from
        /// ActivitySource, where only a negative Duration means all day.
        /// </summary>
        [SourceField(Title = "持续时长")]
        [ProtoMember(15)]
        public int Duration { get; set; }
        [SourceField(Title = "需求等级")]
        [ProtoMember(16)]
        public int RequireLevel { get; set; }
        [SourceField(Title = "每日限制次数")]
        [ProtoMember(17)]
        public int DailyMaxNumber { get; set; }
        [SourceField(Title = "需求战斗力")]
        [ProtoMember(18)]
        public int RequireFighting { get; set; }
        /// <summary>
        /// Prerequisite campaigns are stored as plain integer IDs, not as entities.
        /// </summary>
        [SourceField(Title = "需求完成战役")]
        [ProtoMember(19)]
        public List<int> RequireCampaignList { get; set; }
        [SourceField(Title = "战役规则", SerializeType = SerializeType.ISourceEntityList, Type = typeof(CampaignRule))]
        [ProtoMember(20)]
        public List<CampaignRule> RuleList { get; set; }
        [SourceField(Title = "小章节")]
        [ProtoMember(21)]
        public int ChapterID { get; set; }
        [SourceField(Title = "是否为最后一章")]
        [ProtoMember(22)]
        public bool IsLastInChapter { get; set; }
        [SourceField(Title = "首次装备掉落组")]
        [ProtoMember(23)]
        public int FirstItemDropGroupID { get; set; }
        public int SourceID
        {
            get { return CampaignID; }
            set { CampaignID = value; }
        }
        public string SourceName
        {
            get { return Name; }
        }
        /// <summary>
        /// SourceStatus and SourceVersion are outside the protobuf contract.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        public void Initialize()
        {
        }
        public string Description
        {
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }
        /// <summary>
        /// True only for CampaignType.TimeLimit. Every other type gives false.
        /// </summary>
        public bool IsTimeLimit
        {
            get { return this.Type == CampaignType.TimeLimit; }
        }
        /// <summary>
        /// For example, a Duration of 0 or -1 gives true, and 60 gives false.
        /// </summary>
        public bool IsAllDay
        {
            get { return this.Duration <= 0; }
        }
    }
}
