/*
 * Describes one unit placement in a battle: the mob ID, lane, X position, level, stat factors,
 * boss bar count and display name. It is stored both as a protobuf contract and as a
 * caret-separated string made by Serialize and read by Deserialize, and the two must use the same
 * field positions. Data looks up the MobSource for MobID on demand and caches it, and Name is read
 * from that record.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class BattleSpawn : ISourceEntity
    {
        /// <summary>
        /// Cache filled by Data. It has no ProtoMember, so every new or deserialized instance
        /// starts with null here.
        /// </summary>
        private MobSource _data;
        public BattleSpawn() { }
        [ProtoMember(1)]
        public int Group { get; set; }
        /// <summary>
        /// 怪物编号
        /// </summary>
        [ProtoMember(2)]
        public int MobID { get; set; }
        /// <summary>
        /// 草丛编号
        /// </summary>
        [ProtoMember(3)]
        public int LaneIndex { get; set; }
        /// <summary>
        /// 横坐标
        /// </summary>
        [ProtoMember(4)]
        public int X { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(5)]
        public int Level { get; set; }
        /// <summary>
        /// 生命因子
        /// </summary>
        [ProtoMember(6)]
        public double HPFactor { get; set; }
        /// <summary>
        /// 攻击因子
        /// </summary>
        [ProtoMember(7)]
        public double PhysicalAttackFactor { get; set; }
        /// <summary>
        /// 防御因子
        /// </summary>
        [ProtoMember(8)]
        public double PhysicalDefenseFactor { get; set; }
        /// <summary>
        /// BOSS生命条数
        /// </summary>
        [ProtoMember(9)]
        public int BossHPNumber { get; set; }
        /// <summary>
        /// 显示名称
        /// </summary>
        [ProtoMember(10)]
        public string DisplayName { get; set; }
        [ProtoMember(11)]
        public double SpellAttackFactor { get; set; }
        [ProtoMember(12)]
        public double SpellDefenseFactor { get; set; }
        /// <summary>
        /// Writes all twelve fields in protobuf member order, joined by '^' with no trailing
        /// separator. For example, Group 1, MobID 5, LaneIndex 2, X 300, Level 10, HPFactor 1.5,
        /// the other factors 1, BossHPNumber 0 and an empty DisplayName give
        /// "1^5^2^300^10^1.5^1^1^0^^1^1".
        /// </summary>
        public string Serialize()
        {
            StringBuilder sbRet = new StringBuilder();
            sbRet.Append(Group).Append("^");
            sbRet.Append(MobID).Append("^");
            sbRet.Append(LaneIndex).Append("^");
            sbRet.Append(X).Append("^");
            sbRet.Append(Level).Append("^");
            sbRet.Append(HPFactor).Append("^");
            sbRet.Append(PhysicalAttackFactor).Append("^");
            sbRet.Append(PhysicalDefenseFactor).Append("^");
            sbRet.Append(BossHPNumber).Append("^");
            // DisplayName must not contain '^'. If it did, Deserialize would read every later
            // field from a shifted position.
            sbRet.Append(DisplayName).Append("^");
            sbRet.Append(SpellAttackFactor).Append("^");
            sbRet.Append(SpellDefenseFactor);
            return sbRet.ToString();
        }
        public void Deserialize(string data)
        {
            // Splits on '^' and reads each field by the same position Serialize wrote it at. An
            // empty DisplayName still takes its own slot at index 9, so the two spell factors stay
            // at 10 and 11.
            string[] dataArray = data.Split(new char[] { '^' });
            this.Group = dataArray.GetInt(0, 0);
            this.MobID = dataArray.GetInt(1, 0);
            this.LaneIndex = dataArray.GetInt(2, 0);
            this.X = dataArray.GetInt(3, 0);
            this.Level = dataArray.GetInt(4, 0);
            this.HPFactor = dataArray.GetDouble(5, 0);
            this.PhysicalAttackFactor = dataArray.GetDouble(6, 0);
            this.PhysicalDefenseFactor = dataArray.GetDouble(7, 0);
            this.BossHPNumber = dataArray.GetInt(8, 0);
            this.DisplayName = dataArray.GetString(9, string.Empty);
            this.SpellAttackFactor = dataArray.GetDouble(10, 0);
            this.SpellDefenseFactor = dataArray.GetDouble(11, 0);
        }
        /// <summary>
        /// True for any positive BossHPNumber, so 0 or a negative value means not a boss.
        /// </summary>
        public bool IsBoss
        {
            get { return this.BossHPNumber > 0; }
        }
        public string Name
        {
            // Gives an empty string instead of null when no mob record resolves.
            get { return Data != null ? Data.Name : string.Empty; }
        }
        public MobSource Data
        {
            get
            {
                // Fetches again from SourceCache only when the cached record fails
                // SourceHelper.ValidateSource and MobID is positive. With MobID 0 or below,
                // whatever _data holds is returned, which starts as null.
                if (!SourceHelper.ValidateSource(this._data) && this.MobID > 0)
                {
                    this._data = SourceCache<MobSource>.GetSource(this.MobID);
                }
                return this._data;
            }
        }
    }
}
