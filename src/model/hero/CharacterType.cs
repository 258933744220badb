namespace model.hero
{
	public enum CharacterType
	{
		/// <summary>
		/// Starts POWER at 0 with NONE last at 3, whereas PrimeType has Unknown 0 and Strength 1.
		/// </summary>
		POWER		= 0,	// 力量
		AGILITY		= 1,	// 敏捷
		INTELLIGENCE= 2,	// 智力
		NONE		= 3,		// 无
		STRENGTH = POWER
	}
}
