/*
 * Holds one rule attached to a campaign: a CampaignRuleType and a raw string value, stored as
 * protobuf members and as the string "type^value" with the type written as its integer.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class CampaignRule : ISourceEntity
    {
        public CampaignRule() { }
        [ProtoMember(1)]
        public CampaignRuleType Type { get; set; }
        [ProtoMember(2)]
        public string Value { get; set; }
        /// <summary>
        /// For example, a type whose integer value is 2 with Value "10" gives "2^10". Value must
        /// not contain '^', or Deserialize keeps only the part before it.
        /// </summary>
        public string Serialize()
        {
            StringBuilder sbRet = new StringBuilder();
            sbRet.Append((int)Type).Append("^");
            sbRet.Append(Value);
            return sbRet.ToString();
        }
        public void Deserialize(string data)
        {
            string[] dataArray = data.SplitTrim("^");
            // The integer is cast to the enum without a range check. In C#, an integer with no
            // matching member still becomes an enum value, just an unnamed one.
            this.Type = (CampaignRuleType)dataArray.GetInt(0, 0);
            this.Value = dataArray.GetString(1, string.Empty);
        }
    }
}
