/*
 * Describes one achievement objective: its group, text, trigger type and value, optional check
 * code and maximum status. Serialize and Deserialize exchange a five-field caret-separated string,
 * and GetCode builds a "type:detail" key from the trigger type and either the code or the trigger
 * value.
 */
#region

using System.Text.RegularExpressions;
using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 目标(成就为主体，成就包含多个目标)
    /// </summary>
    [ProtoContract]
    public class Objective:ISourceEntity
    {
        /// <summary>
        /// 成就组
        /// </summary>
        [ProtoMember(1)]
        public int Group { get; set; }

        /// <summary>
        /// 文字信息
        /// </summary>
        [ProtoMember(2)]
        public string Text { get; set; }

        /// <summary>
        /// 目标类型
        /// </summary>
        [ProtoMember(3)]
        public ObjectiveTriggerType TriggerType { get; set; }

        /// <summary>
        /// 触发数值
        /// </summary>
        [ProtoMember(4)]
        public int TriggerValue { get; set; }

        /// <summary>
        /// 目标判断代码
        /// </summary>
        [ProtoMember(5)] 
        public string Code { get; set; }

        /// <summary>
        /// 最大状态
        /// </summary>
        [ProtoMember(6)]
        public int MaxStatus { get; set; }

        #region ISourceEntity 成员

        /// <summary>
        /// Text is not part of the text form; only Group, trigger type, trigger value, code and
        /// MaxStatus are written.
        /// </summary>
        public string Serialize()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(Group).Append("^");
            sb.Append((int)TriggerType).Append("^");
            sb.Append(TriggerValue).Append("^");
            var r = new Regex("^([a-zA-Z0-9\\:]+)$");
            // Code is written only when it is nonempty and made of letters, digits and colons;
            // otherwise the field stays empty but its separator is still added, so MaxStatus
            // remains the fifth field.
            if (!string.IsNullOrEmpty(Code) && r.Match(Code).Success)
            {
                sb.Append(Code);
            }
            sb.Append("^");
            sb.Append(MaxStatus);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            string[] sParts = data.Split(new[]{'^'});
            Group = sParts.GetInt(0);
            TriggerType = (ObjectiveTriggerType)sParts.GetInt(1);
            TriggerValue = sParts.GetInt(2);
            Code = sParts.GetString(3, string.Empty);
            MaxStatus = sParts.GetInt(4);
        }

        #endregion

        public string GetCode()
        {
            // Example: trigger type 4, value 10 and no code give "4:10"; with code "a:b" the
            // result is "4:a:b".
            var result = string.IsNullOrEmpty(Code)
                             ? string.Format("{0}:{1}", (int) TriggerType, TriggerValue)
                             : string.Format("{0}:{1}", (int) TriggerType, Code);
            return result;
        }
    }
}
