/*
 * Protobuf-serializable shop configuration with a display type, a list of ShopItem entries,
 * refresh interval and cost settings, a VIP level, a time window and a duration. Refresh is
 * available only when RefreshInterval is positive. The price of each refresh is read by index from
 * the comma-separated RefreshRMB string, which is parsed once into a cached int list. ShopItem is
 * a sale entry with a six-field "^"-separated string form that stores CostType as its integer
 * value, and it looks up its ItemSource on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 商店数据源
    /// </summary>
    [ProtoContract]
    public class ShopSource : ISource
    {
        /// <summary>
        /// The sale list starts empty so a new shop has a non-null SaleList.
        /// </summary>
        public ShopSource()
        {
            SaleList = new List<ShopItem>();
        }

        #region Properties

        [SourceField(Title = "商店编号")]
        [ProtoMember(1)]
        public int ShopID { get; set; }

        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "显示类型")]
        [ProtoMember(3)]
        public ShopDisplayType DisplayType { get; set; }

        [SourceField(Title = "售卖列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ShopItem))]
        [ProtoMember(4)]
        public List<ShopItem> SaleList { get; set; }

        [SourceField(Title = "刷新间隔", Note = "单位：分")]
        [ProtoMember(5)]
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Holds comma-separated refresh prices, which GetRefreshPrice parses into
        /// refreshPriceList.
        /// </summary>
        [ProtoMember(6)]
        [SourceField(Title = "刷新价格")]
        public string RefreshRMB { get; set; }

        [SourceField(Title = "VIP等级", Note = "VIP等级到了会永久显示")]
        [ProtoMember(7)]
        public int VIPLevel { get; set; }

        [ProtoMember(8)]
        [SourceField(Title = "起始时间")]
        public int StartTime { get; set; }

        [ProtoMember(9)]
        [SourceField(Title = "结束时间")]
        public int EndTime { get; set; }

        [SourceField(Title = "刷新系数")]
        [ProtoMember(10)]
        public double RefreshFactor { get; set; }

        [SourceField(Title = "持续时间")]
        [ProtoMember(11)]
        public int Duration { get; set; }

        [SourceField(Title = "刷新货币类型")]
        [ProtoMember(12)]
        public GameValueType RefreshCostType { get; set; }

        /// <summary>
        /// SourceStatus is not a ProtoMember, so it is left out of the protobuf payload.
        /// </summary>
        [SourceField(Order = 0, Title = "发布状态")]
        public SourceStatus SourceStatus { get; set; }

        #endregion


        #region ISource members

        public int SourceID
        {
            get { return ShopID; }
            set { ShopID = value; }
        }

        public string SourceName
        {
            get { return Name; }
        }

        public int SourceVersion { get; set; }

        public void Initialize()
        {
        }

        #endregion 

        /// <summary>
        /// A RefreshInterval of 0 or below turns refresh off.
        /// </summary>
        public bool EnableRefresh
        {
            get { return RefreshInterval > 0; }
        }

        #region Misc
        
        /// <summary>
        /// 获取刷新价格
        /// </summary>
        public int GetRefreshPrice(int refreshTimes)
        {
            // Parsing happens on the first call only, so later changes to RefreshRMB on the same
            // instance are not seen.
            if (refreshPriceList == null)
            {
                refreshPriceList = StringHelper.SplitTrim(RefreshRMB, ",").Select(r => r.ToInt()).ToList();
            }

            // Example: with RefreshRMB "10, 20, 50", each trimmed piece becomes an int and
            // refreshTimes selects by index, so refreshTimes 1 returns 20; out-of-range handling
            // is left to CollectionHelper.Get.
            var cost = CollectionHelper.Get(refreshPriceList, refreshTimes);
            return cost;
        }
        /// <summary>
        /// This parse cache has no ProtoMember, so a freshly deserialized shop parses RefreshRMB
        /// again on first use.
        /// </summary>
        private List<int> refreshPriceList;
        #endregion Misc
    }

    /// <summary>
    /// 出售数据源
    /// </summary>
    [ProtoContract]
    public class ShopItem : IRandom, ISourceEntity
    {
        public ShopItem()
        {
        }

        #region Properties

        [ProtoMember(1)]
        public int ItemID { get; set; }

        [ProtoMember(2)]
        public GameValueType CostType { get; set; }

        [ProtoMember(3)]
        public int CostValue { get; set; }

        [ProtoMember(4)]
        public int Chance { get; set; }

        [ProtoMember(5)]
        public int RefreshIndex { get; set; }

        [ProtoMember(6)]
        public int Number { get; set; }

        #endregion 

        public string Name
        {
            get
            {
                var setting = SourceCache<ItemSource>.GetSource(ItemID);
                return setting != null ? setting.Name : string.Empty;
            }
        }

        #region ISourceEntity members

        /// <summary>
        /// Example: ItemID 300, a CostType whose integer value is 2, CostValue 50, Chance 10,
        /// RefreshIndex 0 and Number 1 give "300^2^50^10^0^1".
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append(ItemID).Append("^");
            sb.Append((int)CostType).Append("^");
            sb.Append(CostValue).Append("^");
            sb.Append(Chance).Append("^");
            sb.Append(RefreshIndex).Append("^");
            sb.Append(Number);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            var fields = data.SplitTrim("^");
            ItemID = fields.GetInt(0);
            // The enum is rebuilt from its stored integer, so changing the numeric values of
            // GameValueType would change how saved strings are read.
            CostType = (GameValueType)fields.GetInt(1);
            CostValue = fields.GetInt(2);
            Chance = fields.GetInt(3);
            RefreshIndex = fields.GetInt(4);
            Number = fields.GetInt(5);
        }

        #endregion 

        private ItemSource _item;
        public ItemSource Data
        {
            get
            {
                // The lookup reruns while the cached item fails ValidateSource, and is skipped
                // when ItemID is 0 or less, which leaves the cached value as the result.
                if (!_item.ValidateSource() && ItemID > 0)
                {
                    _item = SourceCache<ItemSource>.GetSource(ItemID);
                }
                
                return _item;
            }
        }
    }
}
