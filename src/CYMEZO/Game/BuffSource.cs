/*
 * Holds the configuration record for one buff: the hero IDs it lists, its attribute bonuses, a
 * skill level bonus and a skill link value. It is serialized with protobuf-net, and the editor
 * titles come from SourceField. Description is not stored in this class; it goes through
 * TranslationHelper under the key "D". Initialize does nothing.
 */
using ProtoBuf;
using System.Collections.Generic;
using DrasaNia.Framework;


namespace CYMEZO.Game
{
    [ProtoContract]
    public class BuffSource : ISource, ILanguage
    {
        /// <summary>
        /// Hero, attribute and text lists all start empty, so editor code can append to them at
        /// once.
        /// </summary>
        public BuffSource()
        {
            this.HeroList = new List<int>();
            this.AttributeList = new List<AttributeValue>();
            this.TextList = new List<TagText>();
        }
        [SourceField(Title = "增益")]
        [ProtoMember(1)]
        public int BuffID { get; set; }
        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }
        /// <summary>
        /// HeroList holds plain integer IDs and has no SerializeType, unlike the entity lists on
        /// either side of it.
        /// </summary>
        [SourceField(Title = "英雄列表")]
        [ProtoMember(4)]
        public List<int> HeroList { get; set; }
        [SourceField(Title = "属性增益", SerializeType = SerializeType.ISourceEntityList, Type = typeof(AttributeValue))]
        [ProtoMember(5)]
        public List<AttributeValue> AttributeList { get; set; }
        [SourceField(Title = "技能等级增益")]
        [ProtoMember(6)]
        public int SkillLevel { get; set; }
        [SourceField(Title = "技能连动概率")]
        [ProtoMember(7)]
        public int SkillLinkPercent { get; set; }
        public int SourceID
        {
            get { return BuffID; }
            set { BuffID = value; }
        }
        public string SourceName
        {
            get { return Name; }
        }
        /// <summary>
        /// SourceStatus and SourceVersion are not protobuf members and are lost in a protobuf round
        /// trip.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        public void Initialize()
        {
        }
        /// <summary>
        /// Reading and writing both go through TranslationHelper with this object and the key "D",
        /// so the text lives wherever that helper keeps translations.
        /// </summary>
        public string Description
        {
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }
    }
}
