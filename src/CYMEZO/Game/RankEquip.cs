/*
 * Links a rank number to an equipment item id and stores both as "rank$itemId". EquipName looks
 * the item up in SourceCache on every read. Data keeps the looked-up ItemSource in a private
 * field.
 */
using System.Linq;
using DrasaNia.Framework;
using ProtoBuf;
using System.Linq.Expressions;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class RankEquip : ISourceEntity
	{
		public RankEquip()
		{

		}
		#region ISourceEntity 成员
		[ProtoMember(1)]
		public int Rank { get; set; }


		[ProtoMember(2)]
		public int ItemID { get; set; }
        private ItemSource _data;
		public string EquipName
		{
			get 
			{
                var source =SourceCache<ItemSource>.GetSource(ItemID);
                return source!=null? source.Name:string.Empty;
			}
		}

		public string Serialize()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(Rank).Append("$");
			sb.Append(ItemID);
			return sb.ToString();
		}

		public void Deserialize(string data)
		{
			string[] array = StringHelper.SplitTrim(data, "$");
			Rank = array.GetInt(0, 0);
			ItemID = array.GetInt(1, 0);
		}

        public ItemSource Data
        {
            get
            {
                // Re-fetches only when the cached item fails ValidateSource and ItemID is
                // positive. With ItemID 0 the cached value is returned as it is.
                if (!_data.ValidateSource() && ItemID > 0)
                {
                    _data = SourceCache<ItemSource>.GetSource(ItemID);
                }
                return _data;
            }
        }
		#endregion
	}
}
