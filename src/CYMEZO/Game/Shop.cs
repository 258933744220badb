/*
 * Holds a gamer's state for one shop, stored via protobuf: the sale list, the next free refresh
 * time, an expire time, the refresh cost and the day's refresh count. The ShopSource is resolved
 * lazily by ShopID. Each ShopSale is a numbered slot offering an item for a cost, and it counts as
 * bought once its stock runs out.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 商店
    /// </summary>
    [ProtoContract]
    public class Shop
    {
        #region Fields (1)

        /// <summary>
        /// Not serialized; refetched from ShopID on demand.
        /// </summary>
        private ShopSource _data;

        #endregion Fields

        #region Properties (6)

        [ProtoMember(1)]
        public int ShopID;

        /// <summary>
        /// 贩售的商品列表
        /// </summary>
        [ProtoMember(2)]
        public List<ShopSale> SaleList = new List<ShopSale>();

        /// <summary>
        /// 下次免费刷新时间
        /// </summary>
        [ProtoMember(3)]
        public DateTime NextRefreshTime = DateTime.MaxValue;

        /// <summary>
        /// 刷新重置时间
        /// </summary>
        [ProtoMember(4)]
        public DateTime ExpireTime;

        /// <summary>
        /// 刷新消耗
        /// </summary>
        [ProtoMember(5)]
        public int RefreshValue;

        /// <summary>
        /// 当天刷新次数
        /// </summary>
        [ProtoMember(6)]
        public int DailyRefreshTimes;

        public ShopSource Data
        {
            get
            {
                // Fetches only when the cached source fails validation and ShopID is positive.
                if (SourceHelper.ValidateSource(_data) == false && ShopID > 0)
                {
                    _data = SourceCache<ShopSource>.GetSource(ShopID);
                }

                return _data;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// 贩售的商品
    /// </summary>
    [ProtoContract]
    public class ShopSale
    {
        #region Properties (6)

        /// <summary>
        /// 商品编号
        /// </summary>
        [ProtoMember(1)]
        public int Index;

        /// <summary>
        /// 道具编号
        /// </summary>
        [ProtoMember(2)]
        public int ItemID;

        /// <summary>
        /// 货币类型
        /// </summary>
        [ProtoMember(3)]
        public GameValueType CostType;

        /// <summary>
        /// 货币数额
        /// </summary>
        [ProtoMember(4)]
        public int CostValue;

        /// <summary>
        /// 库存
        /// </summary>
        [ProtoMember(6)]
        public int Stack;

        /// <summary>
        /// 道具数量
        /// </summary>
        [ProtoMember(7)]
        public int Number;

        /// <summary>
        /// Stock at zero or below means bought: Stack 1 is still available and Stack 0 is sold out.
        /// Number plays no part here. ShopSale uses no tag 5; Stack is tag 6 and Number is tag 7.
        /// </summary>
        public bool HasBought
        {
            get
            {
                return Stack <= 0;
            }
        }

        #endregion Properties
    }
}
