/*
 * Defines the serialized entry types for four ranking ladders (level, strength, charge and
 * consume), each implementing ILadder through Key, Rank, PreviousRank and CompareValue under tags
 * 1 to 4. Every ladder entry also carries a GamerLadderDisplay snapshot under tag 5: name, guild,
 * VIP level, level, display values and a simplified hero list. The level ladder adds Fighting and
 * the strength ladder adds Level, each as tag 6.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 玩家等级榜
    /// </summary>
    [ProtoContract]
    public class LevelLadder : ILadder
    {
        #region Properties (6)

        [ProtoMember(1)]
        public Guid Key
        {
            get;
            set;
        }

        /// <summary>
        /// Rank and PreviousRank hold the current and earlier positions side by side, so one entry
        /// is enough to show a move; for example, 5 after 8 is three places up.
        /// </summary>
        [ProtoMember(2)]
        public int Rank
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int PreviousRank
        {
            get;
            set;
        }

        /// <summary>
        /// CompareValue is a long while the other numbers in these records are ints, so the ranked
        /// quantity can exceed int range without a layout change.
        /// </summary>
        [ProtoMember(4)]
        public long CompareValue
        {
            get;
            set;
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        [ProtoMember(5)]
        public GamerLadderDisplay Display;

        /// <summary>
        /// 战斗力
        /// </summary>
        [ProtoMember(6)]
        public int Fighting;

        #endregion Properties

    }

    /// <summary>
    /// 神力榜
    /// </summary>
    [ProtoContract]
    public class StrengthLadder : ILadder
    {
        #region Properties (6)

        [ProtoMember(1)]
        public Guid Key
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int Rank
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int PreviousRank
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public long CompareValue
        {
            get;
            set;
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        [ProtoMember(5)]
        public GamerLadderDisplay Display;

        /// <summary>
        /// The strength ladder's tag 6 is Level while the level ladder's tag 6 is Fighting, so the
        /// same tag number holds different data in the two types.
        /// </summary>
        [ProtoMember(6)]
        public int Level;

        #endregion Properties

    }

    /// <summary>
    /// 充值榜
    /// </summary>
    [ProtoContract]
    public class ChargeRMBLadder : ILadder
    {
        #region Properties (6)

        /// <summary>
        /// This charge ladder, like the consume ladder below, has only the four ILadder properties
        /// and Display, with no tag 6.
        /// </summary>
        [ProtoMember(1)]
        public Guid Key
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int Rank
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int PreviousRank
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public long CompareValue
        {
            get;
            set;
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        [ProtoMember(5)]
        public GamerLadderDisplay Display;

        #endregion Properties
    }

    /// <summary>
    /// 消费榜
    /// </summary>
    [ProtoContract]
    public class ConsumeRMBLadder : ILadder
    {
        #region Properties (6)

        /// <summary>
        /// Same fields and tags as ChargeRMBLadder; the two differ only by type.
        /// </summary>
        [ProtoMember(1)]
        public Guid Key
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int Rank
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int PreviousRank
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public long CompareValue
        {
            get;
            set;
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        [ProtoMember(5)]
        public GamerLadderDisplay Display;

        #endregion Properties
    }

    /// <summary>
    /// 要显示的初略信息
    /// </summary>
    [ProtoContract]
    public class GamerLadderDisplay
    {
        #region Properties (6)

        [ProtoMember(1)]
        public string GamerName;

        [ProtoMember(2)]
        public string GuildName;

        [ProtoMember(3)]
        public int VIPLevel;

        /// <summary>
        /// Level takes tag 6 although it is declared before tag 4. Protobuf-net matches members by
        /// number, so declaration order does not change the stored form.
        /// </summary>
        [ProtoMember(6)]
        public int Level;

        /// <summary>
        /// 显示榜单的数值
        /// </summary>
        [ProtoMember(4)]
        public List<int> DisplayValueList = new List<int>();

        /// <summary>
        /// Holds HeroDisplaySimple entries, three numbers per hero, rather than full Hero records
        /// with equipment and skills.
        /// </summary>
        [ProtoMember(5)]
        public List<HeroDisplaySimple> HeroList = new List<HeroDisplaySimple>();

        #endregion Properties
    }

    /// <summary>
    /// 英雄显示的简化
    /// </summary>
    [ProtoContract]
    public class HeroDisplaySimple
    {
        #region Properties (3)

        /// <summary>
        /// A reduced hero view carrying only the template ID, level and rank.
        /// </summary>
        [ProtoMember(1)]
        public int HeroID;

        [ProtoMember(2)]
        public int Level;

        [ProtoMember(3)]
        public int Rank;

        #endregion Properties
    }
}
