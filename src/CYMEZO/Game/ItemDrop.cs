/*
 * One weighted drop entry: an item id, its group id, a min and max count, a chance and a free text
 * Var. The IRandom properties are aliases over MinNumber, MaxNumber and Chance. Serialize and
 * Deserialize turn the six fields into a caret-separated string and back, in a fixed order.
 */
using System;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class ItemDrop : IRandom, ISourceEntity
	{
		public ItemDrop()
		{

		}

		#region IRandom 成员

		public int RandomMin
		{
			get { return MinNumber; }
			set { MinNumber = value; }
		}

		public int RandomMax
		{
			get { return MaxNumber; }
			set { MaxNumber = value; }
		}

		public int RandomChance
		{
			get { return Chance; }
			set { Chance = value; }
		}

		#endregion

		#region ISourceEntity 成员
		[ProtoMember(1)]
		public int ItemID { get; set; }

		public string Name
		{
			get
			{
				ItemSource source = SourceCache<ItemSource>.GetSource(ItemID);

				return source != null ? source.Name : string.Empty;
			}
		}

		[ProtoMember(2)]
		public int ItemDropGroupID { get; set; }

		[ProtoMember(3)]
		public int MinNumber { get; set; }

		[ProtoMember(4)]
		public int MaxNumber { get; set; }

		[ProtoMember(5)]
		public int Chance { get; set; }

		[ProtoMember(6)]
		public string Var { get; set; }

		/// <summary>
		/// For example, ItemID 1001, group 5, counts 1 to 3, chance 2500 and Var "a" give
		/// "1001^5^1^3^2500^a". A null Var appends nothing and leaves a trailing caret.
		/// </summary>
		public string Serialize()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(ItemID).Append("^");
			sb.Append(ItemDropGroupID).Append("^");
			sb.Append(MinNumber).Append("^");
			sb.Append(MaxNumber).Append("^");
			sb.Append(Chance).Append("^");
			sb.Append(Var);
			return sb.ToString();
		}

		public void Deserialize(string data)
		{
			// Splits on '^' with a plain Split, unlike the '$' formats that use SplitTrim.
			// Positions must match Serialize.
			string[] args = data.Split('^');
			ItemID = args.GetInt(0, 0);
			ItemDropGroupID = args.GetInt(1, 0);
			MinNumber = args.GetInt(2, 0);
			MaxNumber = args.GetInt(3, 0);
			Chance = args.GetInt(4, 0);
			Var = args.Get<string>(5);
		}

		public bool RequireValidateChance
		{
			get { return Chance < 10000; }
		}
		#endregion
	}
}
