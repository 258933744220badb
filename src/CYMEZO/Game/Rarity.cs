namespace CYMEZO.Game
{
	/// <summary>
	/// 物品/英雄稀有度划分
	/// </summary>
	public enum Rarity
	{
		/// <summary>
		/// Values are explicit and run from 1 to 7 in rising rarity; Unknown 0 lies outside that
		/// range.
		/// </summary>
		Unknown = 0,
		Common = 1,		//常驻
		Uncommon = 2,	//稀罕
		Rare = 3,		//同寻常
		Epic = 4,		//珍惜
		Legendary = 5,	//稀有，限量
		Artifact = 6,	//限量
		Heirloom = 7	//传世
	}
}
