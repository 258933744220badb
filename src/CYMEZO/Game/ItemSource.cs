/*
 * Describes one item type and derives its kind from which fields are set. A slot type other than
 * None marks equipment, a positive drop-group id a chest, a positive hero id a hero, and a typed
 * TokenValue a token. A positive price makes the item sellable. The constructor sets a default
 * stack limit and creates every list and the TokenValue object. Initialize reorders EffectList by
 * each effect's Order. Description is kept through TranslationHelper, not in the protobuf data.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;
using System.Linq;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class ItemSource : ICommonRequirement, ILanguage, ISource
	{
		/// <summary>
		/// A default stack limit of 99 makes IsStackable true unless the data sets MaxStackNumber
		/// to 1 or less.
		/// </summary>
		public ItemSource()
		{
			//最大堆叠数量
			MaxStackNumber = 99;
			TextList = new List<TagText>();
			AttributeTable = new List<AttributeValue>();
			ForgeReagentList = new List<Reagent>();
			FromList = new List<Redirection>();
			EffectList = new List<GameEffect>();

			// A new record therefore has a non-null TokenValue, so IsToken then depends only on
			// its Type.
			TokenValue = new GameValue();
		}

		#region ISource 成员

		/// <summary>
		/// 物品编号
		/// </summary>
		[ProtoMember(1), SourceField(Title = "物品编号")]
		public int ItemID { get; set; }

		public int SourceID
		{
			get { return ItemID; }
			set { ItemID = value; }
		}

		/// <summary>
		/// 物品名称
		/// </summary>
		[ProtoMember(2), SourceField(Title = "物品名称")]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}

		[SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
		[ProtoMember(3)]
		public List<TagText> TextList { get; set; }

		/// <summary>
		/// 图标
		/// </summary>
		[SourceField(Title = "图标")]
		[ProtoMember(4)]
		public string Icon { get; set; }

		/// <summary>
		/// 稀有度
		/// </summary>
		[ProtoMember(5), SourceField(Title = "物品稀有度")]
		public Rarity Rarity { get; set; }

		/// <summary>
		/// 装备位置
		/// </summary>
		[ProtoMember(6), SourceField(Title = "装备位置")]
		public ItemEquipSlotType SlotType { get; set; }

		/// <summary>
		/// 属性表
		/// </summary>
		[ProtoMember(7), SourceField(Title = "属性表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(AttributeValue))]
		public List<AttributeValue> AttributeTable { get; set; }


		/// <summary>
		/// 最大叠加数量
		/// </summary>
		[SourceField(Title = "最大叠加数量")]
		[ProtoMember(8)]
		public int MaxStackNumber { get; set; }

		[ProtoMember(9), SourceField(Title = "装备售价")]
		public int Price { get; set; }

		/// <summary>
		/// 合成素材列表
		/// </summary>
		[SourceField(Title = "合成素材列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Reagent))]
		[ProtoMember(10)]
		public List<Reagent> ForgeReagentList { get; set; }

		[SourceField(Title = "合成价格")]
		[ProtoMember(11)]
		public int ForgeCost { get; set; }

		/// <summary>
		/// 来源
		/// </summary>
		[SourceField(Title = "来源", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Redirection))]
		[ProtoMember(12)]
		public List<Redirection> FromList { get; set; }

		/// <summary>
		/// 使用效果组
		/// </summary>
		[SourceField(Title = "效果列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameEffect))]
		[ProtoMember(13)]
		public List<GameEffect> EffectList { get; set; }

		[SourceField(Title = "武将编号")]
		[ProtoMember(14)]
		public int HeroID { get; set; }

		/// <summary>
		/// 需求玩家等级
		/// </summary>
		[ProtoMember(15), SourceField(Title = "需求玩家等级")]
		public int RequireLevel { get; set; }

		/// <summary>
		/// 掉落组编号
		/// </summary>
		[SourceField(Title = "掉落组编号")]
		[ProtoMember(16)]
		public int ItemDropGroupID { get; set; }

		/// <summary>
		/// 使用后消耗
		/// </summary>
		[ProtoMember(17), SourceField(Title = "是否可消耗")]
		public bool IsConsumable { get; set; }

		/// <summary>
		/// 代币对应的GameValue
		/// 如果为空，就是非代币
		/// </summary>
		[ProtoMember(18), SourceField(Title = "兑换代币",SerializeType = SerializeType.ISourceEntity, Type = typeof(GameValue))]
		public GameValue TokenValue { get; set; }

		[ProtoMember(19), SourceField(Title = "类别")]
		public ItemType Type { get; set; }
		#endregion

		#region ILanguage 成员
		/// <summary>
		/// 物品介绍
		/// </summary>
		public string Description
		{
			get
			{
				return TranslationHelper.LoadText(this, "D");
			}
			set
			{
				TranslationHelper.SaveText(this, "D", value);
			}
		}
		#endregion

		#region ISource 成员

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		#endregion

		/// <summary>
		/// 版本号
		/// </summary>
		public int SourceVersion { get; set; }

		public void Initialize()
		{
			// OrderBy is a stable sort, so effects that share an Order keep their listed order.
			// The result replaces the list with a new one, and a null EffectList makes OrderBy
			// throw ArgumentNullException. Calling this again gives the same order.
			EffectList = EffectList.OrderBy(e => e.Order).ToList();
		}

		/// <summary>
		/// 物品是否可以堆叠
		/// </summary>
		public bool IsStackable
		{
			get
			{
				// For example, MaxStackNumber 99 gives true, while 1 or 0 gives false.
				return MaxStackNumber > 1;
			}
		}

		/// <summary>
		/// 物品是否可以售出
		/// </summary>
		public bool IsSellable
		{
			get
			{
				return Price > 0;
			}
		}

		/// <summary>
		/// 是否是装备
		/// </summary>
		public bool IsEquip
		{
			get
			{
				return SlotType != ItemEquipSlotType.None;
			}
		}

		/// <summary>
		/// 是否是宝箱
		/// </summary>
		public bool IsChest
		{
			get
			{
				// A zero or negative id means the item names no drop group.
				return ItemDropGroupID > 0;
			}
		}

		/// <summary>
		/// 是否是武将
		/// </summary>
		public bool IsHero
		{
			get
			{
				return HeroID > 0;
			}
		}

		/// <summary>
		/// 是否是代币
		/// </summary>
		public bool IsToken
		{
			get
			{
				// Checks for null first because TokenValue has a public setter. An item counts as
				// a token only when its value type is something other than Unknown.
				return TokenValue != null && TokenValue.Type != GameValueType.Unknown;
			}
		}
    }
}
