/*
 * Holds the configuration record for one projectile: speed, slope, size, dimensions, sounds,
 * count, behaviour, range and string-encoded particle and extra-argument data. Three getters parse
 * those strings on the first call and cache the result in private fields. After that first call,
 * later changes to ExtraArg, Particle or OnHitParticle do not show up in the getters' results.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class BulletSource : ISource
    {
        public BulletSource() { }
        /// <summary>
        /// These parse caches have no ProtoMember, so each new or deserialized instance parses its
        /// strings again on first use.
        /// </summary>
        private string[] _extraArgs;
        private Dictionary<string, float> _particles;
        private Dictionary<string, float> _onHitParticles;
        [SourceField(Title = "弹道编号")]
        [ProtoMember(1)]
        public int BullletID { get; set; }
        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        [SourceField(Title = "速度")]
        [ProtoMember(3)]
        public float Speed { get; set; }
        [SourceField(Title = "斜率")]
        [ProtoMember(4)]
        public float Slope { get; set; }
        [SourceField(Title = "体积")]
        [ProtoMember(5)]
        public float Size { get; set; }
        [SourceField(Title = "宽度")]
        [ProtoMember(6)]
        public int Width { get; set; }
        [SourceField(Title = "高度")]
        [ProtoMember(7)]
        public int Height { get; set; }
        [SourceField(Title = "发射声音")]
        [ProtoMember(8)]
        public string ShootSound { get; set; }
        [SourceField(Title = "击中声音")]
        [ProtoMember(9)]
        public string OnHitSound { get; set; }
        [SourceField(Title = "前缀")]
        [ProtoMember(10)]
        public string Prefix { get; set; }
        [SourceField(Title = "数量")]
        [ProtoMember(11)]
        public int Count { get; set; }
        [SourceField(Title = "行为模式")]
        [ProtoMember(12)]
        public int Behaviour { get; set; }
        [SourceField(Title = "粒子")]
        [ProtoMember(13)]
        public string Particle { get; set; }
        [SourceField(Title = "击中粒子")]
        [ProtoMember(14)]
        public string OnHitParticle { get; set; }
        [SourceField(Title = "范围")]
        [ProtoMember(15)]
        public float Range { get; set; }
        [SourceField(Title = "附加参数")]
        [ProtoMember(16)]
        public string ExtraArg { get; set; }
        public int SourceID
        {
            get { return BullletID; }
            set { BullletID = value; }
        }
        public string SourceName
        {
            get { return Name; }
        }
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus
        {
            get;
            set;
        }
        public int SourceVersion { get; set; }
        public void Initialize()
        {
        }
        /// <summary>
        /// Splits ExtraArg with SplitTrim on "," the first time and returns the same cached array
        /// on every later call.
        /// </summary>
        public string[] GetExtraArgs()
        {
            if (_extraArgs == null)
            {
                this._extraArgs = this.ExtraArg.SplitTrim(",");
            }
            return this._extraArgs;
        }
        /// <summary>
        /// Parses Particle with ToDictionary, passing "," and ":" as the two separators and float
        /// as the value type. The dictionary is built once, then returned as the same object on
        /// each call.
        /// </summary>
        public Dictionary<string, float> GetParticles()
        {
            if (_particles == null)
            {
                _particles = this.Particle.ToDictionary<string, float>(",", ":");
            }
            return _particles;
        }
        /// <summary>
        /// Works the same way as GetParticles but reads OnHitParticle and keeps its own separate
        /// cache.
        /// </summary>
        public Dictionary<string, float> GetOnHitParticles()
        {
            if (_onHitParticles == null)
            {
                _onHitParticles = this.OnHitParticle.ToDictionary<string, float>(",", ":");
            }
            return _onHitParticles;
        }
    }
}
