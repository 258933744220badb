/*
 * Holds a tower theme's static data: its id, name, text list, battle id and entry rules, all
 * carried by protobuf tags, with the description text kept through TranslationHelper under key
 * "D". SourceID and SourceName map the ISource members onto ThemeID and Name, and Initialize does
 * no work.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 千层塔主题(源数据)
    /// </summary>
    [ProtoContract]
    public class TowerThemeSource : ILanguage, ISource
    {
        /// <summary>
        /// TextList and RuleList start empty so a new theme can be read without null checks.
        /// </summary>
        public TowerThemeSource()
        {
            TextList = new List<TagText>();
            RuleList = new List<CampaignRule>();
        }

        #region Properties

        [SourceField(Title = "主题编号")]
        [ProtoMember(1)]
        public int ThemeID { get; set; }

        [ProtoMember(2)]
        [SourceField(Title = "主题名称")]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [ProtoMember(4)]
        [SourceField(Title = "战斗ID")]
        public int BattleID { get; set; }

        [SourceField(Title = "进入条件", SerializeType = SerializeType.ISourceEntityList, Type = typeof(CampaignRule))]
        [ProtoMember(5)]
        public List<CampaignRule> RuleList { get; set; }

        /// <summary>
        /// Setting SourceID rewrites ThemeID. SourceStatus and SourceVersion have no ProtoMember
        /// tag, so protobuf data leaves them out.
        /// </summary>
        public int SourceID { get { return ThemeID; } set { ThemeID = value; } }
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
