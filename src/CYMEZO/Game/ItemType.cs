namespace CYMEZO.Game
{
	/// <summary>
	/// 物品类型
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// None is 0 and the rest count up implicitly, ending with Token at 7.
		/// </summary>
		None = 0,
		Equip,
		Reagent,
		EquipFragment,
		HeroFragment,
		Scroll,
		ScrollFragment,
		Token,
		/// <summary>
		/// Hero is a whole hero; FRAGMENT is the hero fragment.
		/// </summary>
		Hero,
		FRAGMENT = HeroFragment
	}
}
