/*
 * Holds the timing entry for one battle wave: group, wave number, time, random count and random
 * level. It is stored as protobuf members and also as a caret-separated string. Serialize and
 * Deserialize share the same five field positions.
 */
using System.Linq;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class BattleWave : ISourceEntity
    {
        public BattleWave() { }
        [ProtoMember(1)]
        public int Group { get; set; }
        [ProtoMember(2)]
        public int Wave { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        [ProtoMember(3)]
        public int Time { get; set; }
        /// <summary>
        /// 随机数量
        /// </summary>
        [ProtoMember(4)]
        public int RandomNumber { get; set; }
        [ProtoMember(5)]
        public int RandomLevel { get; set; }
        /// <summary>
        /// Writes the fields in member order, joined by '^'. For example, Group 1, Wave 2, Time 30,
        /// RandomNumber 3, RandomLevel 5 gives "1^2^30^3^5".
        /// </summary>
        public string Serialize()
        {
            StringBuilder sbRet = new StringBuilder();
            sbRet.Append(Group).Append("^");
            sbRet.Append(Wave).Append("^");
            sbRet.Append(Time).Append("^");
            sbRet.Append(RandomNumber).Append("^");
            sbRet.Append(RandomLevel);
            return sbRet.ToString();
        }
        public void Deserialize(string data)
        {
            // Reads the pieces from SplitTrim by the positions Serialize wrote: index 0 is Group
            // and index 4 is RandomLevel.
            string[] dataArray = data.SplitTrim("^");
            this.Group = dataArray.GetInt(0, 0);
            this.Wave = dataArray.GetInt(1, 0);
            this.Time = dataArray.GetInt(2, 0);
            this.RandomNumber = dataArray.GetInt(3, 0);
            this.RandomLevel = dataArray.GetInt(4, 0);
        }
    }
}
