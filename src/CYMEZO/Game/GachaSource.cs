/*
 * Describes one gacha configuration: its currency and price, a daily limit, the drop groups used
 * for normal and first draws, a VIP requirement, a free-draw interval, an optional ticket item and
 * reward points. Every persisted field is a protobuf member numbered 1 to 17. SourceStatus and
 * SourceVersion are not protobuf members, so they are not written in a protobuf round trip.
 * SourceID and SourceName alias GachaID and Name.
 */
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	/// <summary>
	/// 抽奖配置
	/// </summary>
	[ProtoContract]
	public class GachaSource : ISource
	{
		public GachaSource()
		{

		}

		/// <summary>
		/// 元宝
		/// 银币
		/// </summary>
		[ProtoMember(7), SourceField(Title = "货币")]
		public GameValueType CostType { get; set; }

		/// <summary>
		/// 价格
		/// </summary>
		[ProtoMember(8), SourceField(Title = "价格")]
		public int CostValue { get; set; }


		/// <summary>
		/// 每日限制次数
		/// </summary>
		[ProtoMember(10), SourceField(Title = "每日限制次数")]
		public int MaxDailyNumber { get; set; }

		#region ISource 成员

		/// <summary>
		/// 抽取编号
		/// </summary>
		[ProtoMember(1), SourceField(Title = "抽奖编号")]
		public int GachaID { get; set; }

		public int SourceID
		{
			get { return GachaID; }
			set { GachaID = value; }
		}

		/// <summary>
		/// 名称
		/// </summary>
		[ProtoMember(2), SourceField(Title = "名称")]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		public int SourceVersion { get; set; }

		public void Initialize()
		{

		}

		#endregion

		/// <summary>
		/// 掉落组编号
		/// 可配置邮件发送
		/// 可配置体力回复
		/// 可配置武将获得
		/// </summary>
		[SourceField(Title = "抽奖列表")]
		[ProtoMember(3)]
		public int ItemDropGroupID { get; set; }				

		/// <summary>
		/// 抽取次数
		/// </summary>
		[SourceField(Title = "抽取次数")]
		[ProtoMember(4)]
		public int DropLoopNumber { get; set; }

		[ProtoMember(5), SourceField(Title = "最小抽数量")]
		public int MinGachaNumber { get; set; }

		[ProtoMember(6), SourceField(Title = "最大抽数量")]
		public int MaxGachaNumber { get; set; }

		/// <summary>
		/// 需求VIP等级
		/// </summary>
		[ProtoMember(9), SourceField(Title = "需求VIP等级")]
		public int RequireVIPLevel { get; set; }

		/// <summary>
		/// Measured in minutes, as the field's Note states.
		/// </summary>
		[ProtoMember(11), SourceField(Title = "免费抽奖间隔", Note = "单位：分钟")]
		public int FreeGachaInterval { get; set; }

		[ProtoMember(12), SourceField(Title = "首抽列表")]
		public int FirstGachaItemDropGroupID { get; set; }

		[ProtoMember(13), SourceField(Title = "抽奖券")]
		public int TicketItemID { get; set; }

		[ProtoMember(14), SourceField(Title = "奖励点数")]
		public int RewardValue { get; set; }

		[ProtoMember(15), SourceField(Title = "奖励点数类型")]
		public GameValueType RewardValueType { get; set; }

		[ProtoMember(16), SourceField(Title = "关联服务器活动ID")]
		public int RelatedSpecialActivityID { get; set; }

		/// <summary>
		/// Ticket use depends only on a positive TicketItemID. For example, TicketItemID 0 or any
		/// negative id gives false.
		/// </summary>
		public bool EnableTicket
		{
			get { return TicketItemID > 0; }
		}

		/// <summary>
		/// Free-form extra parameters kept as one string; nothing in this class parses it.
		/// </summary>
		[ProtoMember(17), SourceField(Title = "附加参数")]
		public string Vars { get; set; }
	}
}
