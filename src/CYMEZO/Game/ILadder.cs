using System;
using ProtoBuf;

namespace CYMEZO.Game
{
	/// <summary>
	/// 排行榜接口
	/// </summary>
	public interface ILadder
	{
		/// <summary>
		/// 排行榜KEY, 一般为GamerID.Value
		/// </summary>
		Guid Key
		{ get; set; }
		
		/// <summary>
		/// 排名
		/// </summary>
		int Rank
		{ get; set; }
		
		/// <summary>
		/// 之前排名
		/// </summary>
		int PreviousRank
		{ get; set; }
		
		/// <summary>
		/// 比较值
		/// </summary>
		long CompareValue
		{ get; set; }
	}
}
