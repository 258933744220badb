/*
 * Names a map event by its type and an ID, stored as protobuf data and as text that joins the
 * type's integer and the ID with a dollar sign.
 */
#region

using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 触发地图事件
    /// </summary>
    [ProtoContract]
    public class Redirection : ISourceEntity
    {
        /// <summary>
        /// 地图事件类型
        /// </summary>
        [ProtoMember(1)]
        public RedirectionType Type { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        [ProtoMember(2)] 
        public string ID { get; set; }

        #region ISourceEntity 成员

        public string Serialize()
        {
            var sb = new System.Text.StringBuilder();
            // Example: type 2 and ID "A7" give "2$A7".
            sb.Append((int)Type).Append("$");
            sb.Append(ID);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            string[] sParts = data.SplitTrim("$");
            Type = (RedirectionType)sParts.GetInt(0);
            ID = sParts.GetString(1, string.Empty);
        }

        #endregion
    }
}
