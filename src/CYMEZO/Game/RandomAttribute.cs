/*
 * Describes a random attribute range: an attribute type with a minimum and maximum value, a chance
 * and a flag. The values travel as protobuf data under tags 1 to 4 and 6, as a five-field
 * caret-separated string and as a JSON-ready object; no random value is drawn here.
 */
#region

using System;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;
#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 属性随机值
    /// </summary>
    [ProtoContract]
    public class RandomAttribute : IRandom, IJSON, ISourceEntity
    {
        /// <summary>
        /// 属性类型
        /// </summary>
        [ProtoMember(1)]
        public AttributeType Type { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        [ProtoMember(2)]
        public int MinValue { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        [ProtoMember(3)]
        public int MaxValue { get; set; }

        /// <summary>
        /// 机会
        /// </summary>
        [ProtoMember(4)]
        public int Chance { get; set; }

        /// <summary>
        /// 计算标记
        /// </summary>
        [ProtoMember(6)]
        public int Flag { get; set; }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public virtual string Serialize()
        {
            var sb = new StringBuilder();
            // Order is Type (as an integer), MinValue, MaxValue, Chance, Flag, for example
            // "2^5^10^30^1", which Deserialize reads back by position.
            sb.Append((int) Type).Append("^");
            sb.Append(MinValue).Append("^");
            sb.Append(MaxValue).Append("^");
            sb.Append(Chance).Append("^");
            sb.Append(Flag);
            return sb.ToString();
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="data"></param>
        public virtual void Deserialize(string data)
        {
            string[] sParts = data.SplitTrim("^");
            Type = (AttributeType) sParts.GetInt(0);
            MinValue = sParts.GetInt(1);
            MaxValue = sParts.GetInt(2);
            Chance = sParts.GetInt(3);
            Flag = sParts.GetInt(4);
        }

        /// <summary>
        /// The JSON object carries Type as an integer, MinValue, MaxValue and Flag; Chance is not
        /// included.
        /// </summary>
        public object ToJSON()
        {
            return new
            {
                Type = (int) Type,
                MinValue,
                MaxValue,
                Flag,
            };
        }
    }
}
