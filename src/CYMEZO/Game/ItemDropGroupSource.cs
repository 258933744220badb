/*
 * Groups several ItemDrop entries under one id and name, with a tradable flag. DropList starts
 * empty. SourceID and SourceName alias ItemDropGroupID and Name, and SourceStatus and
 * SourceVersion are kept outside the protobuf fields.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	/// <summary>
	/// 多个掉落项合成组
	/// </summary>
	[ProtoContract]
	public class ItemDropGroupSource : ISource
	{
		public ItemDropGroupSource()
		{
			DropList = new List<ItemDrop>();
		}

		#region ISource 成员

		[SourceField(Title = "掉落组编号")]
		[ProtoMember(1)]
		public int ItemDropGroupID { get; set;}

		[SourceField(Title = "组名称")]
		[ProtoMember(2)]
		public string Name { get; set;}

		/// <summary>
		/// Each entry's own ItemDropGroupID is stored separately from this group's id; nothing here
		/// keeps the two equal.
		/// </summary>
		[ProtoMember(3), SourceField(Title = "掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
		public List<ItemDrop> DropList { get; set; }

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		public int SourceVersion { get; set; }

		public void Initialize()
		{
		
		}
		/// <summary>
		/// 是否能进行游戏内交易
		/// </summary>
		[SourceField(Title = "是否能交易")]
		[ProtoMember(4)]
		public bool IsTradable { get; set; }

		public int SourceID
		{
			get
			{
				return ItemDropGroupID;
			}
			set
			{
				ItemDropGroupID = value;
			}
		}

		public string SourceName
		{
			get { return Name; }
		}
		#endregion
	}
}
