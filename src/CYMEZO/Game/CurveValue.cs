/*
 * Describes a value that grows from BaseValue toward MaxValue along a power curve, carried as
 * protobuf data or as comma-separated text. The string constructor and Deserialize both read the
 * "base,max,ratio" layout that Serialize writes, and GetCurveValue maps a step within a range onto
 * the curve.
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
    /// buff curve
    /// </summary>
    [ProtoContract]
    public class CurveValue :ISourceEntity
    {
        public CurveValue() { }

        /// <summary>
        /// Uses int.Parse and double.Parse directly, so a string with fewer than three parts or
        /// with non-numeric parts throws.
        /// </summary>
        public CurveValue(string curve)
        {
            var cconfig = curve.Split(',');
            BaseValue = int.Parse(cconfig[0]);
            MaxValue = int.Parse(cconfig[1]);
            CurveRatio = double.Parse(cconfig[2]);
        }

        /// <summary>
        /// 基本数值
        /// </summary>
        [ProtoMember(1)]
        public int BaseValue { get; set; }

        /// <summary>
        /// 最大数值
        /// </summary>
        [ProtoMember(2)]
        public int MaxValue { get; set; }

        /// <summary>
        /// 曲线变化系数
        /// </summary>
        [ProtoMember(3)]
        public double CurveRatio { get; set; }

        public virtual string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append(BaseValue).Append(",");
            sb.Append(MaxValue).Append(",");
            sb.Append(CurveRatio);
            return sb.ToString();
        }

        public virtual void Deserialize(string data)
        {
            string[] sParts = data.SplitTrim(",");
            BaseValue = sParts.GetInt(0);
            MaxValue = sParts.GetInt(1);
            CurveRatio = sParts.GetDouble(2);
        }

        public int GetCurveValue(int factor,int maxFactor)
        {
            // Returning early keeps the divisor maxFactor - 1 from being zero.
            if (maxFactor == 1)
            {
                return BaseValue;
            }
            factor = factor < 0 ? 0 : (factor > maxFactor ? maxFactor : factor);
            // Example: base 10, max 110, ratio 2, factor 5, maxFactor 11 gives 5/10 = 0.5, squared
            // 0.25, so 10 + 100 * 0.25 = 35.
            return (int)(BaseValue + (( MaxValue - BaseValue) * Math.Pow(((float)factor / (float)(maxFactor - 1)), CurveRatio)));
        }

    }
}
