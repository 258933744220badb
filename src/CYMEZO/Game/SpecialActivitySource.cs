/*
 * Describes a special activity's static data: its objectives, per-group reward settings and game
 * effects, with the localized brief and description kept through TranslationHelper. Initialize
 * sorts the effect list by Order, and GetGroup finds a group's reward settings by its number.
 * SpecialActivityGroup rows are stored as caret-separated text and are also exposed as a short
 * JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 服务器活动(源数据)
    /// </summary>
    [ProtoContract]
    public class SpecialActivitySource : IObjectiveUser, ILanguage, ISource
    {
        /// <summary>
        /// Lists start empty so Initialize and GetGroup work on a new instance without null checks.
        /// </summary>
        public SpecialActivitySource()
        {
            TextList = new List<TagText>();
            ObjectiveList = new List<Objective>();
            GroupList = new List<SpecialActivityGroup>();
            EffectList = new List<GameEffect>();
        }

        #region Properties

        [SourceField(Title = "服务器活动编号")]
        [ProtoMember(1)]
        public int SpecialActivityID { get; set; }

        [SourceField(Title = "服务器活动名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        public List<TagText> TextList { get; set; }


        [SourceField(Title = "活动目标", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Objective))]
        [ProtoMember(4)]
        public List<Objective> ObjectiveList { get; set; }

        [ProtoMember(5)]
        [SourceField(Title = "组设置", SerializeType = SerializeType.ISourceEntityList, Type = typeof(SpecialActivityGroup), Order = 5)]
        public List<SpecialActivityGroup> GroupList { get; set; }

        [ProtoMember(6)]
        [SourceField(Title = "效果列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameEffect))]
        public List<GameEffect> EffectList { get; set; }

        [ProtoMember(7)]
        [SourceField(Title = "是否可重复")]
        public bool IsRepeatable { get; set; }

        [ProtoMember(8)]
        [SourceField(Title = "最大奖励人数")]
        public int MaxRewardNumber { get; set; }

        [SourceField(Title = "是否显示")]
        [ProtoMember(9)]
        public bool IsDisplay { get; set; }

        [ProtoMember(10)]
        [SourceField(Title = "服务器活动类别")]
        public SpecialActivityType Type { get; set; }

        /// <summary>
        /// SourceID is a view of SpecialActivityID. SourceStatus and SourceVersion below have no
        /// ProtoMember tag and are left out of protobuf data.
        /// </summary>
        public int SourceID { get { return SpecialActivityID; } set { SpecialActivityID = value; } }
        public string SourceName { get { return Name; } }
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }

        #endregion

        #region Methods
        public void Initialize()
        {
            // Replaces EffectList with a new list sorted ascending by Order. OrderBy is stable, so
            // effects that share an Order keep their listed order. Code still holding the old list
            // reference does not see the sorted one.
            EffectList = EffectList.OrderBy(e => e.Order).ToList();
        }

        /// <summary>
        /// 活动简介
        /// </summary>
        public string Brief
        {
            // Brief and Description share this source's translation store, under the keys "B" and
            // "D".
            get { return TranslationHelper.LoadText(this, "B"); }
            set { TranslationHelper.SaveText(this, "B", value); }
        }

        /// <summary>
        /// 活动描述
        /// </summary>
        public string Description
        {
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }

        /// <summary>
        /// 获取组
        /// </summary>
        public SpecialActivityGroup GetGroup(int group)
        {
            // Returns the first group whose Group matches, or null when none does; if two groups
            // share a number, the later one is never returned.
            return GroupList.Find(s => s.Group == group);
        }
        #endregion
    }

    /// <summary>
    /// 组设置
    /// </summary>
    [ProtoContract]
    public class SpecialActivityGroup : IJSON, ISourceEntity
    {
        #region Properties
        /// <summary>
        /// 组
        /// </summary>
        [ProtoMember(1)]
        public int Group { get; set; }

        /// <summary>
        /// 奖励
        /// </summary>
        [ProtoMember(2)]
        public int RewardID { get; set; }

        /// <summary>
        /// 排名数量
        /// </summary>
        [ProtoMember(3)]
        public int RankSize { get; set; }
        #endregion

        #region Constructors
        public SpecialActivityGroup()
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// 序列化
        /// </summary>
        public String Serialize()
        {
            var result = new System.Text.StringBuilder();
            // Written as "Group^RewardID^RankSize", e.g. group 1, reward 1001 and rank size 10
            // give "1^1001^10".
            result.Append(Group).Append("^");
            result.Append(RewardID).Append("^");
            result.Append(RankSize);
            return result.ToString();
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        public void Deserialize(String data)
        {
            var parameters = StringHelper.SplitTrim(data, "^");
            // Each slot falls back to the 0 passed as its default.
            Group = parameters.GetInt(0, 0);
            RewardID = parameters.GetInt(1, 0);
            RankSize = parameters.GetInt(2, 0);
        }
        #endregion

        public object ToJSON()
        {
            // Only Group and RewardID go into the JSON form; RankSize is left out.
            return new { n0 = Group, n1 = RewardID };
        }
    }
}
