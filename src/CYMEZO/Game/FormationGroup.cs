/*
 * A saved formation: a group number, the FormationID that selects a FormationSource, and the
 * heroes placed in it. Data resolves the source lazily from SourceCache.
 */
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 阵型
    /// </summary>
    [ProtoContract]
    public class FormationGroup
    {
        #region Fields (1)

        private FormationSource _data;

        #endregion Fields

        #region Properties (2)

        [ProtoMember(1)]
        public int Group;

        [ProtoMember(2)]
        public int FormationID;

        [ProtoMember(3)]
        public List<FormationHero> HeroList = new List<FormationHero>();

        #endregion Properties

        #region Properties (2)

        public FormationSource Data
        {
            get
            {
                // Fetches only when the cached source fails validation and FormationID is
                // positive.
                if (SourceHelper.ValidateSource(_data) == false && FormationID > 0)
                {
                    _data = SourceCache<FormationSource>.GetSource(FormationID);
                }

                return _data;
            }
        }

        /// <summary>
        /// Starts at -1. It has no ProtoMember, so it is not persisted and returns to -1 after each
        /// load.
        /// </summary>
        public int Fighting = -1;

        #endregion Properties
    }
}
