/*
 * Describes a stack of one item template, stored through protobuf: ItemID, count, slot, optional
 * equipment data, and an inherited hero level and rank. Data resolves the ItemSource lazily, and
 * IsEquip and IsMaxStack derive from EquipData and that source. InitializeLuck and IsTradable have
 * no ProtoMember, so they are lost on a protobuf round trip.
 */
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class Item
    {
        #region Fields (1)

        private ItemSource _item;

        /// <summary>
        /// 继承的英雄等级
        /// </summary>
        [ProtoMember(5)]
        public int HeroLevel = 1;

        /// <summary>
        /// HeroRank, like HeroLevel, starts at 1 rather than 0.
        /// </summary>
        [ProtoMember(6)]
        public int HeroRank = 1;

        #endregion Fields

        #region Constructors (3)

        public Item()
        {
            
        }

        public Item(int itemID, int number = 1)
        {
            this.ItemID = itemID;
            this.Number = number;
            // Both value constructors set SlotKey to -1, whereas the parameterless constructor
            // leaves it at 0.
            this.SlotKey = -1;
        }

        public Item(ItemSource item, int number = 1)
        {
            // A null source leaves ItemID at 0, so Data never resolves for this item.
            if (item != null)
            {
                this.ItemID = item.ItemID;
            }

            this.Number = number;
            this.SlotKey = -1;
        }

        #endregion Constructors

        #region Properties (7)

        [ProtoMember(1)]
        public int SlotKey;

        [ProtoMember(2)]
        public int ItemID
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int Number
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public ItemEquipData EquipData;

        public ItemSource Data
        {
            get
            {
                if (SourceHelper.ValidateSource(_item) == false && ItemID > 0)
                {
                    _item = SourceCache<ItemSource>.GetSource(ItemID);
                }

                return _item;
            }
        }

        public bool IsEquip
        {
            get
            {
                return EquipData != null;
            }
        }

        /// <summary>
        /// 道具是否已经达到最大堆叠数量
        /// </summary>
        public bool IsMaxStack
        {
            get
            {
                // An item with no resolvable source counts as full. Otherwise, Number 99 with a
                // MaxStackNumber of 99 is full.
                if (Data == null)
                {
                    return true;
                }

                return Number >= Data.MaxStackNumber;
            }
        }

        /// <summary>
        /// 隐藏属性产生的极限
        /// </summary>
        public double InitializeLuck;

        /// <summary>
        /// 背包里面是否可以交易
        /// </summary>
        public bool IsTradable;

        #endregion Properties
    }
}
