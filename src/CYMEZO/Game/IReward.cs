/*
 * Bundles a reward ID with a list of game values and a list of items.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IReward
	{
		int RewardID
		{ get; set; }
		
		List<GameValue> RewardValueList
		{ get; set; }
		
		List<Item> RewardItemList
		{ get; set; }
	}
}
