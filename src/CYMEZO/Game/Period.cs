/*
 * Holds period settings made of a week mode, a weekday, a month, a day of month and a date string,
 * kept as protobuf data, as caret-separated text and as a JSON-ready object.
 */
#region

using System;
using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    [ProtoContract]
    public class Period : IJSON, ISourceEntity
    {
        /// <summary>
        /// 变化模型
        /// </summary>
        [ProtoMember(1)]
        public WeekMode WeekMode { get; set; }

        /// <summary>
        /// 新的一天
        /// </summary>
        [ProtoMember(2)]
        public int DayOfWeek { get; set; }

        /// <summary>
        /// 新的一个月
        /// </summary>
        [ProtoMember(3)]
        public int Month { get; set; }

        /// <summary>
        /// 新的月的第几天
        /// </summary>
        [ProtoMember(4)]
        public int DayOfMonth { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        [ProtoMember(5)]
        public string Date { get; set; }

        #region ISourceEntity 成员

        public virtual string Serialize()
        {
            var sb = new System.Text.StringBuilder();
            // Fields are written in the order WeekMode (as an integer), DayOfWeek, Month,
            // DayOfMonth, Date, and Deserialize reads them back from positions 0 to 4.
            sb.Append((int)WeekMode).Append("^");
            sb.Append(DayOfWeek).Append("^");
            sb.Append(Month).Append("^");
            sb.Append(DayOfMonth).Append("^");
            // Date is appended last with no trailing separator, so all zeros and a null date
            // serialize as "0^0^0^0^".
            sb.Append(Date);
            return sb.ToString();
        }

        public virtual void Deserialize(string data)
        {
            string[] sParts = data.SplitTrim("^");
            WeekMode = (WeekMode)sParts.GetInt(0);
            DayOfWeek = sParts.GetInt(1);
            Month = sParts.GetInt(2);
            DayOfMonth = sParts.GetInt(3);
            Date = sParts.GetString(4, string.Empty);
        }

        #endregion

        public object ToJSON()
        {
            // WeekMode is emitted as its integer value, so the JSON carries a number rather than
            // an enum name.
            return new
                       {
                           WeekMode = (int) WeekMode,
                           DayOfWeek,
                           Month,
                           DayOfMonth,
                           Date
                       };
        }
    }
}
