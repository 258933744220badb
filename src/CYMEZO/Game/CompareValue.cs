/*
 * Protobuf contract holding a comparison operator, an integer operand and a percentage flag; the
 * class stores data only and carries no logic.
 */
#region

using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 比较数值
    /// </summary>
    [ProtoContract]
    public class CompareValue
    {
        /// <summary>
        /// 运算
        /// </summary>
        [ProtoMember(1)]
        public Operator Operator { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        [ProtoMember(2)]
        public int Value { get; set; }

        [ProtoMember(3)]
        public bool IsPercentage { get; set; }
    }
}
