/*
 * Holds one formation record as a protobuf contract, with SourceField attributes describing each
 * column for the source tooling. SourceID and SourceName alias FormationID and Name, so generic
 * ISource code reads and writes the same storage. SourceStatus and SourceVersion carry no
 * ProtoMember and so are not written to the protobuf payload.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class FormationSource : ICommonRequirement, ILanguage, ISource
	{
		
		/// <summary>
		/// Lists start empty, so a freshly built record with no slots, attributes or texts still
		/// exposes non-null collections.
		/// </summary>
		public FormationSource()
		{
			TextList = new List<TagText>();
			SlotList = new List<int>();
			AttributeTable = new List<AttributeValue>();
		}

		#region ICommonRequirement 成员

		[ProtoMember(6), SourceField(Title = "解锁等级")]
		public int RequireLevel { get; set; }

		#endregion

		#region ISource 成员

		[SourceField(Title = "阵型编号")]
		[ProtoMember(1)]
		public int FormationID { get; set; }

		public int SourceID
		{
			get { return FormationID; }
			set { FormationID = value; }
		}

		[SourceField(Title = "名称")]
		[ProtoMember(2)]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}

		/// <summary>
		/// 可上阵位置
		/// </summary>
		[SourceField(Title = "可上阵位置")]
		[ProtoMember(4)]
		public List<int> SlotList { get; set; }


		/// <summary>
		/// 增强属性
		/// </summary>
		[ProtoMember(5), SourceField(Title = "增强属性", SerializeType = SerializeType.ISourceEntityList, Type = typeof(AttributeValue))]
		public List<AttributeValue> AttributeTable { get; set; }

		/// <summary>
		/// 文字表
		/// </summary>
		[SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
		[ProtoMember(3)]
		public List<TagText> TextList { get; set; }

		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		public int SourceVersion { get; set; }

		public void Initialize()
		{

		}

		#endregion

		#region ILanguage 成员

		/// <summary>
		/// Description has no backing field. It reads and writes through TranslationHelper under
		/// key "D" on this record, so it is not part of the protobuf data.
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
