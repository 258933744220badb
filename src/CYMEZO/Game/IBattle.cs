using System.Collections.Generic;

namespace CYMEZO.Game
{
	/// <summary>
	/// battle interface. </summary>
	///
	/// <remarks> 2014/6/12. </remarks>

	public interface IBattle
	{
		/// <summary>
		/// All four members are read-write, so any holder of an IBattle can replace the drop and
		/// reward lists wholesale.
		/// </summary>
		int BattleID 
		{ get; set; }
		
		/// <summary>
		/// 战斗中获得的奖励 包含金钱 钻石等 不直接发放，供客户端展示用。
		/// </summary>
		List<GameValue> RewardList 
		{ get; set; }
		
		/// <summary>
		/// hero掉落物列表
		/// </summary>
		List<ItemDrop> HeroDropList 
		{ get; set; }
		
		/// <summary>
		/// 物品掉落物列表
		/// </summary>
		List<ItemDrop> ItemDropList 
		{ get; set; }
		
	}
}
