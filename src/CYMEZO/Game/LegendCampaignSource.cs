/*
 * Describes one legend-campaign stage: its parent legend, battle, cost, fixed rewards, a random
 * drop group, an explicit drop list, entry rules and prerequisite campaigns. The constructor
 * creates every list and the Cost object, so a new record has no null collections. The Legend
 * property resolves LegendID to the parent LegendSource through SourceCache on demand and keeps it
 * in a private field. Description is read and written through TranslationHelper under key "D".
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
	/// <summary>
	/// 列传战役实例, 用于Excel解析
	/// </summary>
	[ProtoContract]
	public class LegendCampaignSource : ILanguage, ISource
	{
		public LegendCampaignSource()
		{
			TextList = new List<TagText>();
			RewardList = new List<GameValue>();
			RuleList = new List<CampaignRule>();
			RequireCampaignList = new List<int>();
			Cost = new GameValue();
			ItemDropList = new List<ItemDrop>();
		}

		public void Initialize()
		{
			
		}

		#region ISource 成员
		[ProtoMember(1), SourceField(Title = "列传战役编号")]
		public int LegendCampaignID { get; set; }

		public int SourceID
		{
			get
			{
				return LegendCampaignID;
			}
			set
			{
				LegendCampaignID = value;
			}
		}

		[ProtoMember(2),SourceField(Title = "战役名称")]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}


		[ProtoMember(3),SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
		public List<TagText> TextList { get; set; }

		[ProtoMember(4),SourceField(Title = "所属列传")]
		public int LegendID { get; set; }

		/// <summary>
		/// Cached parent legend. It is not a protobuf member, so after loading it is filled in on
		/// demand by Legend.
		/// </summary>
		private LegendSource _data;
		public LegendSource Legend
		{
			get
			{
				// Looks the legend up only when the cached value fails ValidateSource and LegendID
				// is positive. With LegendID 0 the cached value, null at first, is returned
				// unchanged.
				if (!_data.ValidateSource() && LegendID > 0)
				{
					_data = SourceCache<LegendSource>.GetSource(LegendID);
				}
				return _data;
			}
		}

		[ProtoMember(5),SourceField(Title = "奖励宝箱级别")]
		public int RewardChestRank { get; set; }

		[ProtoMember(6),SourceField(Title = "对应战斗")]
		public int BattleID { get; set; }

		[ProtoMember(7), SourceField(Title = "消耗", SerializeType = SerializeType.ISourceEntity, Type = typeof(GameValue))]
		public GameValue Cost { get; set; }

		/// <summary>
		/// 固定奖励列表
		/// </summary>
		[ProtoMember(8), SourceField(Title = "固定奖励列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameValue))]
		public List<GameValue> RewardList { get; set; }

		/// <summary>
		/// 在战斗结束时，随机掉落一个item，有概率掉落宝箱
		/// </summary>
		[ProtoMember(9), SourceField(Title = "随机掉落组")]
		public int ItemDropGroupID { get; set; }

		/// <summary>
		/// 进入条件
		/// </summary>
		[ProtoMember(10), SourceField(Title = "进入条件",SerializeType = SerializeType.ISourceEntityList,Type = typeof(CampaignRule))]
		public List<CampaignRule> RuleList { get; set; }

		[ProtoMember(11),SourceField(Title = "需求完成战役")]
		public List<int> RequireCampaignList { get; set; }

		[ProtoMember(12), SourceField(Title = "掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
		public List<ItemDrop> ItemDropList { get; set; }

		#region ISource 成员

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		public int SourceVersion { get; set; }

		#endregion

		/// <summary>
		/// Protobuf member 13 even though it is declared after the status fields. Field numbers,
		/// not position, fix the wire layout.
		/// </summary>
		[ProtoMember(13),SourceField(Title = "顺序")]
		public int Order { get; set; }
		#endregion

		#region ILanguage 成员

		/// <summary>
		/// 战役描述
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
	}

}
