/*
 * Reward data types. RewardSource is protobuf configuration with value and item lists and claim
 * limits. ItemReward is a single item entry with a "^"-separated string form. Reward is a separate
 * protobuf payload that carries concrete Item objects directly. RewardHistory stores daily and
 * total counts per reward id. RewardSource exposes its ItemReward entries as Items through
 * ToItemList on every read, and builds a cached code string from RewardID and CompareValue.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class RewardSource : ISource, IReward
    {
        /// <summary>
        /// Both lists start empty so a new instance has non-null lists before deserialization or
        /// editing.
        /// </summary>
        public RewardSource()
        {
            RewardValueList = new List<GameValue>();
            RewardItemRewardList = new List<ItemReward>();
        }

        #region Properties

        [SourceField(Title = "奖励编号")]
        [ProtoMember(1)]
        public int RewardID { get; set; }

        [SourceField(Title = "奖励名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "特征值")]
        [ProtoMember(3)]
        public int CompareValue { get; set; }

        [SourceField(Title = "奖励类型")]
        [ProtoMember(4)]
        public RewardType Type { get; set; }

        [SourceField(Title = "奖励值列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameValue))]
        [ProtoMember(5)]
        public List<GameValue> RewardValueList { get; set; }

        [SourceField(Title = "奖励物品列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemReward))]
        [ProtoMember(6)]
        public List<ItemReward> RewardItemRewardList { get; set; }

        [SourceField(Title = "每日最大领取数")]
        [ProtoMember(7)]
        public int MaxDailyNumber { get; set; }

        [SourceField(Title = "最大领取总数")]
        [ProtoMember(8)]
        public int MaxTotalNumber { get; set; }

        [SourceField(Title = "最大同时存在数")]
        [ProtoMember(9)]
        public int MaxStackNumber { get; set; }

        [SourceField(Title = "是否为直接奖励")]
        [ProtoMember(10)]
        public bool IsDirectReward { get; set; }

        [SourceField(Title = "允许合并奖励")]
        [ProtoMember(11)]
        public bool EnableCombineReward { get; set; }

        [SourceField(Title = "关联值")]
        [ProtoMember(12)]
        public int RelatedValue { get; set; }

        /// <summary>
        /// SourceStatus has no ProtoMember, so it is left out of the protobuf payload.
        /// </summary>
        [SourceField(Order = 0, Title = "发布状态")]
        public SourceStatus SourceStatus { get; set; }

        #endregion


        #region ISource members

        /// <summary>
        /// SourceID is an alias for RewardID.
        /// </summary>
        public int SourceID
        {
            get { return RewardID; }
            set { RewardID = value; }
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
        /// Holds the code string after the first GetCode call.
        /// </summary>
        private string _code;
        public string GetCode()
        {
            // Example: RewardID 7 with CompareValue 2 gives "7:2"; once set, the cached string is
            // reused even if either property changes later.
            if (string.IsNullOrEmpty(_code))
            {
                _code = string.Format("{0}:{1}", RewardID, CompareValue);
            }
            return _code;
        }

        #region IReward Alization

        /// <summary>
        /// IsTradable has neither ProtoMember nor SourceField, so neither serialization path
        /// persists it.
        /// </summary>
        public bool IsTradable { get; set; }


        /// <summary>
        /// Each read converts RewardItemRewardList through ToItemList; the setter ignores
        /// assignments, so items must be changed through RewardItemRewardList.
        /// </summary>
        public List<Item> RewardItemList


        {
            get { return RewardItemRewardList.ToItemList(); }
            set { }
        }

        #endregion Alization
    }

    [ProtoContract]
    public class ItemReward : ISourceEntity
    {
        public ItemReward()
        {
        }

        /// <summary>
        /// Copies ItemID, Number and IsTradable from the given Item.
        /// </summary>
        public ItemReward(Item item)
        {
            ItemID = item.ItemID;
            Number = item.Number;
            IsTradable = item.IsTradable;
        }

        #region Properties

        [ProtoMember(1)]
        public int ItemID { get; set; }

        [ProtoMember(2)]
        public int Number { get; set; }

        [ProtoMember(3)]
        public bool IsTradable { get; set; }

        #endregion 

        /// <summary>
        /// Each call looks the item up in SourceCache without caching the result, and returns an
        /// empty string when no ItemSource is found.
        /// </summary>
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
        /// Example: ItemID 1001, Number 5 and IsTradable true give "1001^5^True", since
        /// StringBuilder writes a bool as True or False.
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append(ItemID).Append("^");
            sb.Append(Number).Append("^");
            sb.Append(IsTradable);
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            // Positions must match Serialize: index 0 is ItemID, index 1 is Number, and index 2 is
            // IsTradable, read with GetBool.
            var fields = data.SplitTrim("^");
            ItemID = fields.GetInt(0);
            Number = fields.GetInt(1);
            IsTradable = fields.GetBool(2);
        }

        #endregion 
    }

    [ProtoContract(EnumPassthru = false)]
    public class Reward : IReward
    {
        public Reward()
        {
            RewardValueList = new List<GameValue>();
            RewardItemList = new List<Item>();
        }

        #region Properties

        [ProtoMember(1)]
        public int RewardID { get; set; }

        [ProtoMember(2)]
        public string RewardName { get; set; }

        [ProtoMember(3)]
        public DepositType DepositType { get; set; }

        [ProtoMember(4)]
        public List<GameValue> RewardValueList { get; set; }

        [ProtoMember(5)]
        public List<Item> RewardItemList { get; set; }

        [ProtoMember(6)]
        public bool IsDaily { get; set; }

        [ProtoMember(7)]
        public bool IsDirect { get; set; }

        [ProtoMember(8)]
        public int RelatedValue { get; set; }

        [ProtoMember(9)]
        public bool IsSpecialActivity { get; set; }

        #endregion 
    }

    /// <summary>
    /// Stores two counters, DailyNumber and TotalNumber, keyed by RewardID.
    /// </summary>
    [ProtoContract]
    public class RewardHistory
    {
        public RewardHistory()
        {
        }

        #region Properties

        [ProtoMember(1)]
        public int RewardID { get; set; }

        [ProtoMember(2)]
        public int DailyNumber { get; set; }

        [ProtoMember(3)]
        public int TotalNumber { get; set; }

        #endregion 
    }
}
