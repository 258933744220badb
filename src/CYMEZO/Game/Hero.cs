/*
 * Holds one owned hero for protobuf storage: its unique ID, template HeroID, level, experience,
 * rank, equipment and skills. Data resolves the HeroSource, and Mob resolves the MobSource that
 * source names, both lazily through SourceCache. MaxLevel and CanEvolve are read from them.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 英雄信息
    /// </summary>
    [ProtoContract]
    public class Hero : IExpUser
    {
        #region Fields (3)

        /// <summary>
        /// Neither cached source is a ProtoMember; both are refetched on first access after
        /// loading.
        /// </summary>
        private HeroSource _data;
        private MobSource _mob;

        /// <summary>
        /// Not serialized. When positive, it replaces Mob.MobID in MaxLevel.
        /// </summary>
        public int TempMobID;

        #endregion Fields

        #region Constructors (1)

        public Hero()
        {
        }

        #endregion Constructors

        #region Properties (7)

        [ProtoMember(1)]
        public Guid UniqueID;

        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(4)]
        public int Level
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int HeroID;

        [ProtoMember(5)]
        public int Exp
        {
            get;
            set;
        }

        [ProtoMember(6)]
        public List<Item> EquipList = new List<Item>();

        [ProtoMember(7)]
        public List<MobSkill> SkillList = new List<MobSkill>();

        /// <summary>
        /// 突破数
        /// </summary>
        [ProtoMember(3)]
        public int Rank;

        [ProtoMember(8)]
        public int Order;

        [ProtoMember(9)]
        public int PowerLevel;

        public HeroSource Data
        {
            get
            {
                if (SourceHelper.ValidateSource(_data) == false && HeroID > 0)
                {
                    _data = SourceCache<HeroSource>.GetSource(HeroID);
                }

                return _data;
            }
        }

        public MobSource Mob
        {
            get
            {
                // Goes through Data, so it needs a resolvable HeroSource. It fetches only when the
                // cached mob fails validation and the source's MobID is positive.
                if (SourceHelper.ValidateSource(_mob) == false && Data.MobID > 0)
                {
                    _mob = SourceCache<MobSource>.GetSource(Data.MobID);
                }

                return _mob;
            }
        }

        public int MaxLevel
        {
            get
            {
                // TempMobID is used when it is above zero; otherwise the source mob's ID is used.
                // For example, TempMobID 0 with Mob.MobID 12 passes 12 to Calculation, together
                // with HeroID and PowerLevel.
                return Calculation.Instance().GetHeroMaxLevel(HeroID, TempMobID > 0 ? TempMobID : Mob.MobID, PowerLevel);
            }
        }

        public bool CanEvolve
        {
            get
            {
                // True whenever the source names a positive EvolveID.
                return Data.EvolveID > 0;
            }
        }

        #endregion Properties
    }
}
