/*
 * Defines a tower's static data (battle, entry rules, extra drop group, buffs, icon) and its floor
 * rewards for each difficulty. TowerFloorData keeps a difficulty's rewards as comma-separated id
 * strings and packs them into one '$'-separated line, which leaves ',' free inside each slot. Its
 * list properties parse those strings again on every read. The description text is kept through
 * TranslationHelper under key "D".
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
    /// 千层塔(源数据)
    /// </summary>
    [ProtoContract]
    public class TowerSource : ILanguage, ISource
    {
        /// <summary>
        /// Collections start empty so a tower built in code can be read and serialized without null
        /// checks.
        /// </summary>
        public TowerSource()
        {
            TextList = new List<TagText>();
            RuleList = new List<CampaignRule>();
            TowerDataList = new List<TowerFloorData>();
            BuffList = new List<int>();
        }

        #region Properties
        [SourceField(Title = "千层塔编号")]
        [ProtoMember(1)]
        public int TowerID { get; set; }

        [SourceField(Title = "主题名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        public List<TagText> TextList { get; set; }

        [ProtoMember(4)]
        [SourceField(Title = "战斗ID")]
        public int BattleID { get; set; }

        [SourceField(Title = "进入条件", SerializeType = SerializeType.ISourceEntityList, Type = typeof(CampaignRule))]
        [ProtoMember(5)]
        public List<CampaignRule> RuleList { get; set; }

        [ProtoMember(6)]
        [SourceField(Title = "额外掉落组")]
        public int ItemDropGroupID { get; set; }

        [ProtoMember(7)]
        [SourceField(Title = "增益效果")]
        public List<int> BuffList { get; set; }

        [ProtoMember(8)]
        [SourceField(Title = "数据", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TowerFloorData))]
        public List<TowerFloorData> TowerDataList { get; set; }

        [ProtoMember(9)]
        [SourceField(Title = "图片")]
        public string Icon { get; set; }

        /// <summary>
        /// Setting SourceID rewrites TowerID. SourceStatus and SourceVersion have no ProtoMember
        /// tag.
        /// </summary>
        public int SourceID { get { return TowerID; } set { TowerID = value; } }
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

    /// <summary>
    /// 千层塔层次数据
    /// </summary>
    [ProtoContract]
    public class TowerFloorData : ISourceEntity
    {
        //难度
        [ProtoMember(1)]
        public TowerDifficulty Difficulty { get; set; }


        //掉落物品组
        [ProtoMember(2)]
        public String ItemDropGroup { get; set; }

        //掉落道具
        [ProtoMember(3)]
        public String Token { get; set; }

        //掉落金钱
        [ProtoMember(4)]
        public String Money { get; set; }

        #region Methods
        //序列化
        public String Serialize()
        {
            var result = new System.Text.StringBuilder();
            // Difficulty is written as its integer, e.g. (TowerDifficulty)2 with drops "3,4",
            // tokens "7" and money "100" gives "2$3,4$7$100".
            result.Append((int)Difficulty).Append("$");
            result.Append(ItemDropGroup).Append("$");
            result.Append(Token).Append("$");
            result.Append(Money);

            return result.ToString();
        }

        //反序列化
        public void Deserialize(String data)
        {
            // Slots are read in the Serialize order, with 0 or an empty string as the default for
            // each.
            var parameters = StringHelper.SplitTrim(data, "$");
            Difficulty = (TowerDifficulty)parameters.GetInt(0, 0);
            ItemDropGroup = parameters.GetString(1, String.Empty);
            Token = parameters.GetString(2, string.Empty);
            Money = parameters.GetString(3, string.Empty);
        }
        #endregion

        public List<int> ItemDropGroupList
        {
            // Not cached: every read parses ItemDropGroup again through GetListInt.
            get { return ItemDropGroup.GetListInt(","); }
        }

        public List<int> TokenList
        {
            // Parsed again from Token on every read, like ItemDropGroupList.
            get { return Token.GetListInt(","); }
        }

        public List<int> MoneyList
        {
            // Parsed again from Money on every read, separately from TokenList.
            get { return Money.GetListInt(","); }
        }
    }
}
