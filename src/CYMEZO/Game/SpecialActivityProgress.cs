/*
 * Records progress on one special activity: per-objective progress, a unique id, a group number, a
 * pause flag and the activity id, all carried by protobuf tags. Tag numbers do not follow
 * declaration order (ObjectiveList is 2, UniqueID is 3), and the numbers alone fix the wire
 * format. The activity's source data is not stored here; Data looks it up from SourceID when it is
 * needed.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 服务器活动进度
    /// </summary>
    [ProtoContract]
    public class SpecialActivityProgress : IProgress
    {
        /// <summary>
        /// Lookup cache for Data; it has no tag, so it is empty again after deserialization.
        /// </summary>
        private SpecialActivitySource _specialActivity;

        #region Properties
        /// <summary>
        /// 活动SourceID
        /// </summary>
        [ProtoMember(1)]
        public int SourceID { get; set; }

        /// <summary>
        /// 唯一ID
        /// </summary>
        [ProtoMember(3)]
        public Guid UniqueID;

        /// <summary>
        /// 组
        /// </summary>
        [ProtoMember(4)]
        public int Group;

        /// <summary>
        /// 目标进度
        /// </summary>
        [ProtoMember(2)]
        public List<ProgressObjective> ObjectiveList { get; set; }

        /// <summary>
        /// 是否暂停
        /// </summary>
        [ProtoMember(5)]
        public bool IsPause { get; set; }

        public SpecialActivitySource Data
        {
            get
            {
                // Reloads from SourceCache only when the cached source fails ValidateSource and
                // SourceID is positive. With SourceID 0 the cached value, which starts as null, is
                // returned as it is.
                if (!SourceHelper.ValidateSource(_specialActivity) && SourceID > 0)
                {
                    _specialActivity = SourceCache<SpecialActivitySource>.GetSource(SourceID);
                }
                return _specialActivity;
            }
        }
        #endregion

        #region Constructors
        public SpecialActivityProgress()
        {
            ObjectiveList = new List<ProgressObjective>();
        }
        #endregion
    }
}
