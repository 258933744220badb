namespace CYMEZO.Game
{
	/// <summary>
	/// 物品容器类型
	/// </summary>
	public enum ItemContainerType
	{
		/// <summary>
		/// Bag is pinned at 1 and Bank is 2; no member is 0.
		/// </summary>
		Bag = 1,
		Bank
	}
}
