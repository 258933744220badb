/*
 * Places one hero, by UniqueID, at a row and column of a grid three columns wide, with a leader
 * flag. The slot constructor converts a flat slot index into that row and column.
 */
using System;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 阵位信息
    /// </summary>
    [ProtoContract]
    public class FormationHero
    {
        #region Properties (6)

        [ProtoMember(1)]
        public Guid HeroUniqueID;

        /// <summary>
        /// 所在第几排
        /// </summary>
        [ProtoMember(2)]
        public int LineIndex;

        /// <summary>
        /// 所在第几列
        /// </summary>
        [ProtoMember(3)]
        public int Column;

        /// <summary>
        /// 是否队长
        /// </summary>
        [ProtoMember(4)]
        public bool IsLeader;

        #endregion Properties

        #region Constructors (2)

        /// <summary>
        /// Parameterless constructor for protobuf-net, which creates the instance before filling
        /// its members.
        /// </summary>
        public FormationHero()
        {

        }

        public FormationHero(int slotIndex)
        {
            LineIndex = MathHelper.DivideLess(slotIndex, 3d);
            // Column cycles 0, 1, 2 across consecutive slots; for example, slot 7 gives column 1.
            // The row comes from DivideLess applied to the slot index and 3.
            Column = slotIndex % 3;
        }

        #endregion Constructors
    }
}
