/*
 * Holds an equipment item's power-up level and attribute list. An Item counts as equipment
 * whenever this object is non-null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 装备信息
    /// </summary>
    [ProtoContract]
    public class ItemEquipData
    {
        #region Properties (2)

        [ProtoMember(1)]
        public int PowerUpLevel;

        [ProtoMember(2)]
        public List<AttributeValue> AttributeList = new List<AttributeValue>();

        #endregion Properties
    }
}
