/*
 * Protobuf-serializable configuration record for a mob type: HP and damage curves, an attribute
 * table, a skill list, and sound, model and icon fields. Level-dependent HP and damage come from
 * evaluating the matching CurveValue at the requested level, with this record's MaxLevel as the
 * bound. MobSkill is the element type of SkillList. It serializes itself to a "^"-separated string
 * of SkillID and Level, and it looks up its SkillSource in SourceCache on demand to supply Name
 * and MaxLevel.
 */
using System.Collections.Generic;
using System.Text;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class MobSource : ISource, ILanguage
    {
        /// <summary>
        /// Curves and lists are created up front, so GetHP, the damage getters and IsRange can
        /// dereference them on a freshly built instance; deserialization may replace them.
        /// </summary>
        public MobSource()
        {
            HPCurve = new CurveValue();
            PhysicalDamageCurve = new CurveValue();
            SpellDamageCurve = new CurveValue();

            TextList = new List<TagText>();
            AttributeTable = new List<AttributeValue>();
            SkillList = new List<MobSkill>();
        }

        #region Properties

        [SourceField(Title = "物种编号")]
        [ProtoMember(1)]
        public int MobID { get; set; }

        [SourceField(Title = "物种名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [SourceField(Title = "属性系别")]
        [ProtoMember(4)]
        public PrimeType PrimeType { get; set; }

        [SourceField(Title = "生命曲线", SerializeType = SerializeType.ISourceEntity, Type = typeof (CurveValue))]
        [ProtoMember(5)]
        public CurveValue HPCurve { get; set; }

        [SourceField(Title = "物理伤害曲线", SerializeType = SerializeType.ISourceEntity, Type = typeof (CurveValue))]
        [ProtoMember(6)]
        public CurveValue PhysicalDamageCurve { get; set; }

        [SourceField(Title = "技能伤害曲线", SerializeType = SerializeType.ISourceEntity, Type = typeof (CurveValue))]
        [ProtoMember(7)]
        public CurveValue SpellDamageCurve { get; set; }

        [SourceField(Title = "属性表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(AttributeValue))]
        [ProtoMember(8)]
        public List<AttributeValue> AttributeTable { get; set; }

        [SourceField(Title = "技能列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(MobSkill))]
        [ProtoMember(9)]
        public List<MobSkill> SkillList { get; set; }

        [SourceField(Title = "弹道")]
        [ProtoMember(10)]
        public int BulletID { get; set; }

        [SourceField(Title = "物种性别")]
        [ProtoMember(11)]
        public Gender Gender { get; set; }

        [SourceField(Title = "死亡音效")]
        [ProtoMember(12)]
        public string DeadSound { get; set; }

        [SourceField(Title = "选择音效")]
        [ProtoMember(13)]
        public string SelectSound { get; set; }

        [SourceField(Title = "模型")]
        [ProtoMember(14)]
        public int ModelID { get; set; }

        /// <summary>
        /// MaxLevel is passed as the second argument to every curve evaluation in GetHP,
        /// GetPhysicalDamage and GetSpellDamage.
        /// </summary>
        [SourceField(Title = "总等级")]
        [ProtoMember(15)]
        public int MaxLevel { get; set; }  

        [SourceField(Title = "释放时长")]
        [ProtoMember(16)]
        public float CastDuration { get; set; }

        [SourceField(Title = "蓄力音效")]
        [ProtoMember(17)]
        public string ChargeSound { get; set; }

        [SourceField(Title = "图标")]
        [ProtoMember(18)]
        public string Icon { get; set; }


        /// <summary>
        /// No ProtoMember, so SourceStatus is not carried in the protobuf payload.
        /// </summary>
        [SourceField(Order = 0, Title = "发布状态")]
        public SourceStatus SourceStatus { get; set; }

        #endregion


        #region ISource members

        /// <summary>
        /// SourceID is an alias for MobID; setting it changes MobID.
        /// </summary>
        public int SourceID
        {
            get { return MobID; }
            set { MobID = value; }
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


        /// <summary>
        /// Strictly greater than 600: an AttackRange value of exactly 600 makes IsRange false, and
        /// 601 makes it true.
        /// </summary>
        public bool IsRange
        {
            get { return AttributeHelper.GetValue(AttributeTable, AttributeType.AttackRange).Value > 600; }
        }

        /// <summary>
        /// The level-to-value computation lives in CurveValue.GetCurveValue; this method only
        /// supplies the level and this mob's MaxLevel.
        /// </summary>
        public int GetHP(int level)
        {
            return HPCurve.GetCurveValue(level, MaxLevel);
        }

        public int GetPhysicalDamage(int level)
        {
            return PhysicalDamageCurve.GetCurveValue(level, MaxLevel);
        }

        public int GetSpellDamage(int level)
        {
            return SpellDamageCurve.GetCurveValue(level, MaxLevel);
        }
    }

    [ProtoContract]
    public class MobSkill : IExpUser, ISourceEntity
    {
        #region Properties

        [ProtoMember(1)]
        public int SkillID { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        /// <summary>
        /// Exp is a protobuf member, but the "^" string form written by Serialize carries only
        /// SkillID and Level, so Exp travels only through protobuf.
        /// </summary>
        [ProtoMember(3)]
        public int Exp { get; set; }

        #endregion 

        /// <summary>
        /// Example: SkillID 12 and Level 3 give "12^3".
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append(SkillID).Append("^");
            sb.Append(Level);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            // Fields are read by position in the order Serialize writes them: index 0 is SkillID
            // and index 1 is Level.
            var fields = data.SplitTrim("^");
            SkillID = fields.GetInt(0);
            Level = fields.GetInt(1);
        }

        private SkillSource _data;
        public string Name
        {
            get { return Data.Name; }
            // The setter is empty, so assignments are ignored and Name always reflects the
            // resolved SkillSource.
            set { }
        }

        public SkillSource Data
        {
            get
            {
                // The lookup reruns while the cached value fails ValidateSource; when SkillID is 0
                // or less, no lookup happens and _data is returned as it stands, which is null
                // until a lookup has run.
                if (!_data.ValidateSource() && SkillID > 0)
                {
                    _data = SourceCache<SkillSource>.GetSource(SkillID);
                }

                return _data;
            }
        }

        /// <summary>
        /// This needs Data to resolve, because TotalLevel is read from the SkillSource.
        /// </summary>
        public int MaxLevel
        {
            get { return Data.TotalLevel; }
        }
    }
}
