/*
 * Holds one attribute entry (an AttributeType, an integer value, a percentage and a flag) and
 * converts it three ways: to protobuf through the ProtoMember tags, to a caret-separated text line
 * through Serialize and Deserialize, and to an anonymous object through ToJSON. Serialize and
 * Deserialize use the same four positions, so a change to one side must be made on the other.
 */
using System;
using System.Linq;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 属性数值
    /// </summary>
    [ProtoContract]
    public class AttributeValue : IJSON, DrasaNia.Framework.ISourceEntity
    {
        public AttributeValue()
        {

        }
        public AttributeValue(AttributeType attributeType, int value, double percentageValue = 0, int flag = 0)
        {
            Type = attributeType;
            Value = value;
            PercentageValue = percentageValue;
            Flag = flag;
        }

        #region Properties

        [ProtoMember(1)]
        public AttributeType Type { get; set; }

        [ProtoMember(2)]
        public Int32 Value { get; set; }

        [ProtoMember(3)]
        public double PercentageValue { get; set; }

        [ProtoMember(4)]
        public int Flag { get; set; }
        #endregion

        #region Methods
        public virtual string Serialize()
        {
            var result = new System.Text.StringBuilder();
            // Type is written as its integer, e.g. (AttributeType)3 with Value 10, PercentageValue
            // 0.5 and Flag 0 gives "3^10^0.5^0".
            result.Append((int)Type).Append("^");
            result.Append(Value).Append("^");
            result.Append(PercentageValue).Append("^");
            result.Append(Flag);
            return result.ToString();
        }

        public virtual void Deserialize(string data)
        {
            var parameters = StringHelper.SplitTrim(data, "^");
            // Each field is read back by position with 0 passed as its default, and the enum is
            // cast from whatever integer slot 0 holds.
            Type = (AttributeType)parameters.GetInt(0, 0);
            Value = parameters.GetInt(1, 0);
            PercentageValue = parameters.GetDouble(2, 0);
            Flag = parameters.GetInt(3, 0);
        }

        #endregion

        public object ToJSON()
        {
            // The short keys n0 to n3 follow the same field order as Serialize.
            return new { n0 = (int)Type, n1 = Value, n2 = PercentageValue, n3 = Flag };
        }
    }
}
