/*
 * Holds the configuration record for one battle: the background scene name, the scene width and
 * height, the units placed in it and its waves. Both lists are ISourceEntityList fields, so the
 * editor stores each item through that item's own Serialize and Deserialize. SourceID maps onto
 * BattleID, and Initialize does nothing.
 */
using ProtoBuf;
using System.Collections.Generic;
using UnityEngine;
using DrasaNia.Framework;


namespace CYMEZO.Game
{
    [ProtoContract]
    public class BattleSource : ISource
    {
        /// <summary>
        /// Spawn and wave lists start empty, never null, on a new instance.
        /// </summary>
        public BattleSource()
        {
            this.SpawnList = new List<BattleSpawn>();
            this.WaveList = new List<BattleWave>();
        }
        [SourceField(Title = "战斗编号")]
        [ProtoMember(1)]
        public int BattleID { get; set; }
        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        [SourceField(Title = "单位列表", Type = typeof(BattleSpawn), SerializeType = SerializeType.ISourceEntityList)]
        [ProtoMember(3)]
        public List<BattleSpawn> SpawnList { get; set; }
        [SourceField(Title = "波数", Type = typeof(BattleWave), SerializeType = SerializeType.ISourceEntityList)]
        [ProtoMember(4)]
        public List<BattleWave> WaveList { get; set; }
        [SourceField(Title = "战斗背景")]
        [ProtoMember(5)]
        public string SceneName { get; set; }
        [SourceField(Title = "场景宽度")]
        [ProtoMember(6)]
        public int Width { get; set; }
        [SourceField(Title = "场景高度")]
        [ProtoMember(7)]
        public int Height { get; set; }
        public int SourceID
        {
            get { return BattleID; }
            set { BattleID = value; }
        }
        public string SourceName
        {
            get { return Name; }
        }
        /// <summary>
        /// SourceStatus and SourceVersion are not protobuf members, so a protobuf round trip does
        /// not keep them.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        public void Initialize()
        {
        }
    }
}
