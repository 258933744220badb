/*
 * Holds one hero's static data: identity, star level, faction, experience curve, evolution and
 * power-up materials, rank equipment, sources and icons. The constructor creates every list and
 * the ExpCurve object, so a new record starts with no null members. Description and Dialog are not
 * stored as fields; they go through TranslationHelper under separate keys. GetHeadIcon parses Icon
 * into integer ids once and caches the result on the instance.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using ProtoBuf;
using System.Linq;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class HeroSource : ILanguage, ISource
	{
		public HeroSource()
		{
			ExpCurve = new CurveValue();
			TextList = new List<TagText>();
			EvolveMaterialList = new List<int>();
			FromList = new List<Redirection>();
			RankEquipList = new List<RankEquip>();

			PowerUpMaterialList = new List<PowerUpMaterial>();
		}

		#region ISource 成员

		[ProtoMember(1)]
		[SourceField(Title = "武将编号")]
		public int HeroID { get; set; }

		public int SourceID
		{
			get { return HeroID; }
			set { HeroID = value; }
		}

		[ProtoMember(2)]
		[SourceField(Title = "武将名称")]
		public string Name { get; set; }

		public string SourceName
		{
			get { return Name; }
		}

		[SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
		[ProtoMember(3)]
		public List<TagText> TextList { get; set; }

		/// <summary>
		/// 初始星级
		/// </summary>
		[SourceField(Title = "初始星级")]
		[ProtoMember(5)]
		public int StarLevel { get; set; }

		/// <summary>
		/// 阵营
		/// </summary>
		[ProtoMember(6), SourceField(Title = "国家")]
		public FactionType FactionType { get; set; }

		/// <summary>
		/// 经验曲线
		/// </summary>
		[ProtoMember(7), SourceField(Title = "经验曲线", SerializeType = SerializeType.ISourceEntity, Type = typeof(CurveValue))]
		public CurveValue ExpCurve { get; set; }

		/// <summary>
		/// 喂食经验
		/// </summary>
		[ProtoMember(8), SourceField(Title = "喂食经验")]
		public int FeedExp { get; set; }

		[ProtoMember(9), SourceField(Title = "售卖价格")]
		public int Price { get; set; }

		/// <summary>
		/// 进化ID
		/// </summary>
		[ProtoMember(10), SourceField(Title = "进化ID")]
		public int EvolveID { get; set; }

		/// <summary>
		/// 进化素材列表
		/// </summary>
		[SourceField(Title = "进化素材列表")]
		[ProtoMember(11)]
		public List<int> EvolveMaterialList { get; set; }

		/// <summary>
		/// 武将图标
		/// </summary>
		[ProtoMember(12), SourceField(Title = "武将图标")]
		public string Icon { get; set; }

		[ProtoMember(13), SourceField(Title = "图鉴位置")]
		public int DexIndex { get; set; }

		/// <summary>
		/// 武将类别
		/// </summary>
		[SourceField(Title = "武将类别")]
		[ProtoMember(14)]
		public HeroType Type { get; set; }

		/// <summary>
		/// 来源
		/// </summary>
		[SourceField(Title = "来源", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Redirection))]
		[ProtoMember(15)]
		public List<Redirection> FromList { get; set; }
		
		/// <summary>
		/// 阶级装备
		/// </summary>
		[SourceField(Title = "阶级装备", SerializeType = SerializeType.ISourceEntityList, Type = typeof(RankEquip))]
		[ProtoMember(16)]
		public List<RankEquip> RankEquipList { get; set; }

		/// <summary>
		/// 是否是隐藏
		/// </summary>
		[ProtoMember(17), SourceField(Title = "是否隐藏")]
		public bool IsHidden { get; set; }

		[ProtoMember(18), SourceField(Title = "突破前最大等级")]
		public int NormalMaxLevel { get; set; }

		/// <summary>
		/// Unlike its neighbours this has no ProtoMember, so it is not carried in the protobuf
		/// data.
		/// </summary>
		[SourceField(Title = "发布状态", Order = 0)]
		public SourceStatus SourceStatus { get; set; }

		[ProtoMember(19), SourceField(Title = "提供技能经验")]
		public int SkillExp { get; set; }

		#endregion

		#region ILanguage 成员

		/// <summary>
		/// 武将介绍
		/// </summary>
		public string Description
		{
			// Read and written through TranslationHelper under key "D". Dialog below uses "L", so
			// the two texts are kept apart.
			get
			{
				return TranslationHelper.LoadText(this, "D");
			}
			set
			{
				TranslationHelper.SaveText(this, "D", value);
			}
		}

		/// <summary>
		/// 武将对话
		/// </summary>
		public string Dialog
		{
			get
			{
				return TranslationHelper.LoadText(this, "L");
			}
			set
			{
				TranslationHelper.SaveText(this, "L", value);
			}
		}
		#endregion

		/// <summary>
		/// Protobuf matches fields by number, not by declaration order. That is why numbers 20 and
		/// 4 can sit here at the end, but changing a number would misread stored data.
		/// </summary>
		[ProtoMember(20), SourceField(Title = "突破素材列表",SerializeType = SerializeType.ISourceEntityList, Type = typeof(PowerUpMaterial))]
		public List<PowerUpMaterial> PowerUpMaterialList { get; set; }

		/// <summary>
		/// 对应物种
		/// </summary>
		[ProtoMember(4), SourceField(Title = "对应物种")]
		public int MobID { get; set; }

		/// <summary>
		/// 版本号
		/// </summary>
		public int SourceVersion { get; set; }

		/// <summary>
		/// Cache for GetHeadIcon; null until the first call.
		/// </summary>
		private List<int> _headIcon;
		/// <summary>
		/// Splits Icon on "," via StringHelper.SplitTrim and converts each piece with
		/// Convert.ToInt32. For example, Icon "1201,1202" yields [1201, 1202]. The list is built
		/// once and reused, so later changes to Icon are not seen. A non-numeric piece makes
		/// Convert.ToInt32 throw a FormatException.
		/// </summary>
		public List<int> GetHeadIcon()
		{
			if (_headIcon == null)
			{
				_headIcon = StringHelper.SplitTrim(Icon, ",").Select(t => Convert.ToInt32(t)).ToList();
			}
			return _headIcon;
		}

		public void Initialize()
		{
			
		}
	
	}
	
}
