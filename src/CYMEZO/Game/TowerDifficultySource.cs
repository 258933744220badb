/*
 * Holds one tower difficulty's static data: its id and name, the level needed to enter, and int
 * lists of item drop groups, tokens and tower theme ids, all carried by protobuf tags. The
 * description text is not kept in a field; TranslationHelper stores it under key "D". SourceID and
 * SourceName expose the id and name through the ISource members.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 千层塔难度(源数据)
    /// </summary>
    [ProtoContract]
    public class TowerDifficultySource : ILanguage, ISource
    {
        /// <summary>
        /// Every list starts empty, so code can iterate over a new instance without null checks.
        /// </summary>
        public TowerDifficultySource()
        {
            TextList = new List<TagText>();
            ItemDropGroupList = new List<int>();
            TokenList = new List<int>();
            TowerThemeList = new List<int>();
        }

        #region Properties

        [SourceField(Title = "难度编号")]
        [ProtoMember(1)]
        public int DifficultyID { get; set; }

        [ProtoMember(2)]
        [SourceField(Title = "难度名称")]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [ProtoMember(4)]
        [SourceField(Title = "需求等级")]
        public int RequireLevel { get; set; }

        [ProtoMember(5)]
        [SourceField(Title = "掉落物品列表")]
        public List<int> ItemDropGroupList { get; set; }

        [SourceField(Title = "掉落金钱")]
        [ProtoMember(6)]
        public List<int> TokenList { get; set; }

        [SourceField(Title = "主题列表")]
        [ProtoMember(7)]
        public List<int> TowerThemeList { get; set; }

        /// <summary>
        /// Setting SourceID rewrites DifficultyID. SourceStatus and SourceVersion carry no
        /// ProtoMember tag and are not in protobuf data.
        /// </summary>
        public int SourceID { get { return DifficultyID; } set { DifficultyID = value; } }
        public string SourceName { get { return Name; } }
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        #endregion


        public void Initialize()
        {
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }
    }
}
