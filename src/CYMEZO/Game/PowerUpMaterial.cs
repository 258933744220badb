/*
 * One power-up material entry: a required level, a hero id and a count, stored as a '$'-separated
 * string in that order.
 */
using System.Linq;
using System.Text;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
	[ProtoContract]
	public class PowerUpMaterial : ISourceEntity
	{
		public PowerUpMaterial()
		{


		}

		#region ISourceEntity 成员
		[ProtoMember(1)]
		public int RequireLevel { get; set; }

		[ProtoMember(2)]
		public int HeroID { get; set; }

		[ProtoMember(3)]
		public int Number { get; set; }

		/// <summary>
		/// For example, level 30, hero 1005 and count 2 give "30$1005$2". Deserialize reads the
		/// same positions back.
		/// </summary>
		public string Serialize()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(RequireLevel).Append("$");
			sb.Append(HeroID).Append("$");
			sb.Append(Number);
			return sb.ToString();
		}

		public void Deserialize(string data)
		{
			string[] array = StringHelper.SplitTrim(data, "$");
			RequireLevel = array.GetInt(0, 0);
			HeroID = array.GetInt(1, 0);
			Number = array.GetInt(2, 0);
		}

		#endregion
	}
}
