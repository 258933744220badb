/*
 * One forging ingredient: an item id and a quantity, written as "itemId$number" and read back by
 * position.
 */
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class Reagent : ISourceEntity
	{
		public Reagent()
		{

		}

		#region ISourceEntity 成员
		[ProtoMember(1)]
		public int ItemID { get; set; }

		/// <summary>
		/// Looks the item up on every read. An id with no cached ItemSource yields an empty string
		/// rather than null.
		/// </summary>
		public string Name
		{
			get
			{
				ItemSource source = SourceCache<ItemSource>.GetSource(ItemID);
				return source != null ? source.Name : string.Empty;
			}
		}

		[ProtoMember(2)]
		public int Number { get; set; }

		public string Serialize()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(ItemID).Append("$");
			sb.Append(Number);
			return sb.ToString();
		}

		public void Deserialize(string data)
		{
			string[] array = StringHelper.SplitTrim(data, "$");
			ItemID = array.GetInt(0, 0);
			Number = array.GetInt(1, 0);
		}

		#endregion
	}
}
