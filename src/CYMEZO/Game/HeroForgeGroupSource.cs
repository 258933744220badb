/*
 * Defines a hero-fusion group: a list of ItemDrop entries, plus the material star level, an
 * advance flag and the fusion cost. The constructor starts DropList empty. SourceID and SourceName
 * alias HeroForgeGroupID and Name for generic ISource handling, while SourceStatus and
 * SourceVersion stay outside the protobuf fields.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using DrasaNia.Framework;

namespace CYMEZO.Game
{	
	[ProtoContract]
	public class HeroForgeGroupSource : ISource
	{
		public HeroForgeGroupSource()
		{
			DropList = new List<ItemDrop>();
		}

		[ProtoMember(1), SourceField(Title = "融合组编号")]
		public int HeroForgeGroupID { get; set; }

		public int SourceID
		{
			get { return HeroForgeGroupID; }
			set { HeroForgeGroupID = value; }
		}

		[ProtoMember(2), SourceField(Title = "组名称")]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}

		/// <summary>
		/// Declared to the source tooling as a list of ItemDrop entities.
		/// </summary>
		[ProtoMember(3), SourceField(Title = "掉落列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemDrop))]
		public List<ItemDrop> DropList { get; set; }

		/// <summary>
		/// 素材星级
		/// </summary>
		[ProtoMember(4), SourceField(Title = "素材星级")]
		public int StarLevel { get; set; }

		[ProtoMember(5), SourceField(Title = "是否升星")]
		public bool IsAdvance { get; set; }

		[ProtoMember(6),SourceField(Title = "融合费用")]
		public int Cost { get; set; }

		#region ISource 成员

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		public int SourceVersion { get; set; }

		public void Initialize()
		{

		}

		#endregion
	}
}
