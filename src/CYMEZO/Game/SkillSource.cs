/*
 * Defines a skill's static data and its per-level parts. SkillSource holds the skill's settings
 * and comma-separated id strings for triggers, filters and effects, which it parses into cached
 * int lists on demand, along with a list of SkillLevel rows. Each SkillLevel packs its own
 * SkillTrigger, SkillFilter and SkillEffect lists into one text line: '^' separates the level's
 * fields, '|' separates the entries of a list, and '@' separates an entry's own fields, which
 * leaves ',' for value lists inside them. Because of this nesting, a value must not contain the
 * separator of any level that encloses it.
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
    /// 技能(源数据)
    /// </summary>
    [ProtoContract]
    public class SkillSource : ILanguage, ISource
    {
        /// <summary>
        /// Collections start empty so IsAura and the list members can be read on a freshly built
        /// instance.
        /// </summary>
        public SkillSource()
        {
            TextList = new List<TagText>();
            AuraValues = new List<string>();
            SkillLevelList = new List<SkillLevel>();
            ExpCurve = new CurveValue();
        }

        /// <summary>
        /// Parse caches for Trigger, Filter and Effect; they carry no ProtoMember tag, so they are
        /// not serialized and start null on every new instance.
        /// </summary>
        private List<int> _triggerList;
        private List<int> _filterList;
        private List<int> _effectList;

        #region Properties

        [SourceField(Title = "技能编号")]
        [ProtoMember(1)]
        public int SkillID { get; set; }

        [SourceField(Title = "物品名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        public List<TagText> TextList { get; set; }

        [ProtoMember(4)]
        [SourceField(Title = "类型")]
        public SkillType Type { get; set; }

        [ProtoMember(5)]
        [SourceField(Title = "总等级")]
        public int TotalLevel { get; set; }

        [ProtoMember(6)]
        [SourceField(Title = "生效模式")]
        public AffectStrategyMode AffectStrategy { get; set; }

        [SourceField(Title = "触发")]
        [ProtoMember(7)]
        public string Trigger { get; set; }

        [SourceField(Title = "单位过滤")]
        [ProtoMember(8)]
        public string Filter { get; set; }

        [ProtoMember(9)]
        [SourceField(Title = "效果")]
        public string Effect { get; set; }

        [SourceField(Title = "光环属性")]
        [ProtoMember(10)]
        public List<string> AuraValues { get; set; }

        [ProtoMember(11)]
        [SourceField(Title = "技能等级列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(SkillLevel))]
        public List<SkillLevel> SkillLevelList { get; set; }

        [ProtoMember(12)]
        [SourceField(Title = "触发音效")]
        public string TriggerSound { get; set; }

        [ProtoMember(13)]
        [SourceField(Title = "触发绑定")]
        public bool TriggerAttach { get; set; }

        [ProtoMember(14)]
        [SourceField(Title = "生效绑定")]
        public bool AffectAttach { get; set; }

        [SourceField(Title = "冷却时间")]
        [ProtoMember(15)]
        public int Cooldown { get; set; }

        [ProtoMember(16)]
        [SourceField(Title = "技能经验曲线", SerializeType = SerializeType.ISourceEntity, Type = typeof(CurveValue))]
        public CurveValue ExpCurve { get; set; }


        /// <summary>
        /// SourceID is the ISource view of SkillID, and setting it changes SkillID; SourceName is a
        /// read-only view of Name.
        /// </summary>
        public int SourceID { get { return SkillID; } set { SkillID = value; } }
        public string SourceName { get { return Name; } }
        /// <summary>
        /// SourceStatus and SourceVersion have no ProtoMember tag, so protobuf round trips leave
        /// them out.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }

        #endregion

        #region Methods
        public void Initialize()
        {

        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            // The text is not kept in a field; TranslationHelper stores it for this source under
            // key "D".
            get { return TranslationHelper.LoadText(this, "D"); }
            set { TranslationHelper.SaveText(this, "D", value); }
        }

        /// <summary>
        /// 提示
        /// </summary>
        public string GetTip(int level)
        {
            // Each level has its own key, e.g. level 3 reads "S_3", and SetTip writes the same
            // key.
            return TranslationHelper.LoadText(this, String.Format("S_{0}", level));
        }

        /// <summary>
        /// 提示
        /// </summary>
        public void SetTip(int level, string text)
        {
            TranslationHelper.SaveText(this, String.Format("S_{0}", level), text);
        }

        /// <summary>
        /// 是否为光环
        /// </summary>
        public bool IsAura { get { return AuraValues.Count > 0; } }
        #endregion

        public List<int> GetTriggerList()
        {
            // Parsed on the first call and reused after that, so a later change to Trigger does
            // not reach this list. Each item goes through Convert.ToInt32, which throws
            // FormatException on a non-numeric entry; e.g. "101,102" yields [101, 102].
            if (_triggerList == null)
            {
                _triggerList = StringHelper.SplitTrim(Trigger, ",").Select(t =>
                {
                    return Convert.ToInt32(t);
                }).ToList();
            }
            return _triggerList;
        }

        public List<int> GetFilterList()
        {
            // Same parse-once caching as GetTriggerList, applied to Filter.
            if (_filterList == null)
            {
                _filterList = StringHelper.SplitTrim(Filter, ",").Select(t =>
                {
                    return Convert.ToInt32(t);
                }).ToList();
            }
            return _filterList;
        }

        public List<int> GetEffectList()
        {
            // Same parse-once caching, applied to Effect; every caller gets the same list
            // instance, so a change one caller makes to it is seen by all the others.
            if (_effectList == null)
            {
                _effectList = StringHelper.SplitTrim(Effect, ",").Select(t =>
                {
                    return Convert.ToInt32(t);
                }).ToList();
            }
            return _effectList;
        }
    }

    /// <summary>
    /// 技能等级
    /// </summary>
    [ProtoContract]
    public class SkillLevel : ISourceEntity
    {
        /// <summary>
        /// Lists start empty so Serialize has a list to pass even for a level built in code.
        /// </summary>
        public SkillLevel()
        {
            TriggerList = new List<SkillTrigger>();
            FilterList = new List<SkillFilter>();
            EffectList = new List<SkillEffect>();
        }
        /// <summary>
        /// Tip is a plain field outside both the protobuf tags and the Serialize text, so it
        /// survives neither round trip.
        /// </summary>
        public String Tip;

        /// <summary>
        /// Split caches for TriggerEfx and AffectedEfx, filled on the first call and not
        /// serialized.
        /// </summary>
        private String[] _triggerEfxList;
        private String[] _affectedEfxList;

        #region Properties
        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(1)]
        public Int32 Level { get; set; }

        /// <summary>
        /// 触发特效
        /// </summary>
        [ProtoMember(2)]
        public String TriggerEfx { get; set; }

        /// <summary>
        /// 生效特效
        /// </summary>
        [ProtoMember(3)]
        public String AffectedEfx { get; set; }

        [ProtoMember(4)]
        public List<SkillTrigger> TriggerList { get; set; }

        [ProtoMember(5)]
        public List<SkillFilter> FilterList { get; set; }

        [ProtoMember(6)]
        public List<SkillEffect> EffectList { get; set; }

        /// <summary>
        /// 命中率
        /// </summary>
        [ProtoMember(7)]
        public int HitChance { get; set; }

        #endregion

        #region Methods
        public String Serialize()
        {
            var result = new System.Text.StringBuilder();
            // Seven caret-separated slots in a fixed order: level, trigger effect, affected
            // effect, the three nested lists, then HitChance. Deserialize reads the same
            // positions.
            result.Append(Level).Append("^");
            result.Append(TriggerEfx).Append("^");
            result.Append(AffectedEfx).Append("^");
            // The '|' given here is also the separator Deserialize passes to DeserializeEntity for
            // the same slot, so the two must stay equal.
            result.Append(SerializationHelper.SerializeEntity(TriggerList, "|")).Append("^");
            result.Append(SerializationHelper.SerializeEntity(FilterList, "|")).Append("^");
            result.Append(SerializationHelper.SerializeEntity(EffectList, "|")).Append("^");
            result.Append(HitChance);
            return result.ToString();
        }

        public void Deserialize(String data)
        {
            // Unlike the other Deserialize methods here, this one uses string.Split rather than
            // SplitTrim, so segments are not trimmed, and a null data string throws
            // NullReferenceException.
            var parameters = data.Split('^');
            Level = parameters.GetInt(0, 0);
            TriggerEfx = parameters.GetString(1, String.Empty);
            AffectedEfx = parameters.GetString(2, String.Empty);
            // A missing list slot falls back to an empty string before it is handed to
            // DeserializeEntity.
            TriggerList = SerializationHelper.DeserializeEntity<SkillTrigger>(parameters.GetString(3, string.Empty), "|");
            FilterList = SerializationHelper.DeserializeEntity<SkillFilter>(parameters.GetString(4, string.Empty), "|");
            EffectList = SerializationHelper.DeserializeEntity<SkillEffect>(parameters.GetString(5, string.Empty), "|");
            HitChance = parameters.GetInt(6, 0);
        }

        public string[] GetTriggerEfxList()
        {
            // Cached after the first split. It returns null while TriggerEfx is null, whereas
            // SkillTrigger.GetValueList returns an empty array; an empty TriggerEfx gives a
            // one-element array holding an empty string.
            if (_triggerEfxList == null && TriggerEfx != null)
            {
                _triggerEfxList = TriggerEfx.Split(',');
            }
            return _triggerEfxList;
        }

        public string[] GetAffectedEfxList()
        {
            // Same caching and null behaviour as GetTriggerEfxList, applied to AffectedEfx.
            if (_affectedEfxList == null && AffectedEfx != null)
            {
                _affectedEfxList = AffectedEfx.Split(',');
            }
            return _affectedEfxList;
        }
        #endregion
    }

    /// <summary>
    /// 技能触发
    /// </summary>
    [ProtoContract]
    public class SkillTrigger : ISourceEntity
    {
        public SkillTrigger()
        {

        }
        private string[] _valueList;

        #region Properties
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public string Values { get; set; }
        #endregion

        #region Methods
        public string Serialize()
        {
            var result = new System.Text.StringBuilder();
            // Written as "Index@Values", e.g. Index 2 with Values "5,10" gives "2@5,10".
            result.Append(Index).Append("@");
            result.Append(Values);
            return result.ToString();
        }

        public void Deserialize(string data)
        {
            // Values takes only segment 1, so an '@' inside Values cuts it short when it is read
            // back.
            var parameters = StringHelper.SplitTrim(data, "@");
            Index = parameters.GetInt(0, 0);
            Values = parameters.GetString(1, string.Empty);
        }

        public String[] GetValueList()
        {
            // The split is cached on the first call. When Values is null, a new empty array is
            // returned each time and nothing is cached.
            if (_valueList == null && Values != null)
            {
                _valueList = Values.Split(',');
            }
            return _valueList ?? new string[0];
        }

        #endregion
    }

    /// <summary>
    /// 技能过滤
    /// </summary>
    [ProtoContract]
    public class SkillFilter : ISourceEntity
    {
        public SkillFilter()
        {

        }
        private string[] _valueList;

        #region Properties
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public string Values { get; set; }
        #endregion

        #region Methods
        public string Serialize()
        {
            var result = new System.Text.StringBuilder();
            result.Append(Index).Append("@");
            result.Append(Values);
            return result.ToString();
        }

        public void Deserialize(string data)
        {
            var parameters = StringHelper.SplitTrim(data, "@");
            Index = parameters.GetInt(0, 0);
            Values = parameters.GetString(1, string.Empty);
        }

        public String[] GetValueList()
        {
            // Same caching and null rule as SkillTrigger.GetValueList.
            if (_valueList == null && Values != null)
            {
                _valueList = Values.Split(',');
            }
            return _valueList ?? new string[0];
        }

        #endregion
    }

    /// <summary>
    /// 技能效果
    /// </summary>
    [ProtoContract]
    public class SkillEffect : ISourceEntity
    {
        public SkillEffect()
        {

        }
        private string[] _valueList;

        #region Properties
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public float Last { get; set; }

        [ProtoMember(3)]
        public float Freq { get; set; }

        [ProtoMember(4)]
        public string Values { get; set; }
        #endregion

        #region Methods
        public string Serialize()
        {
            var result = new System.Text.StringBuilder();
            result.Append(Index).Append("@");
            result.Append(Last).Append("@");
            result.Append(Freq).Append("@");
            result.Append(Values);
            return result.ToString();
        }

        public void Deserialize(string data)
        {
            // Slots are read in the Serialize order, with 0 or an empty string as the default for
            // each.
            var parameters = StringHelper.SplitTrim(data, "@");
            Index = parameters.GetInt(0, 0);
            Last = parameters.GetFloat(1, 0);
            Freq = parameters.GetFloat(2, 0);
            Values = parameters.GetString(3, string.Empty);
        }

        public String[] GetValueList()
        {
            // Cached like the other value lists; null Values yields an empty array that is not
            // cached.
            if (_valueList == null && Values != null)
            {
                _valueList = Values.Split(',');
            }
            return _valueList ?? new string[0];
        }

        #endregion
    }
}
