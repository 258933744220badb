namespace CYMEZO.Game
{
	/// <summary>
	/// 英雄类型
	///
	/// * Hero 普通英雄
	/// * Material 英雄材料
	/// * Exp 用来合成的经验卡片
	/// * Special 星辰/特殊英雄
	/// </summary>
	public enum HeroType
	{
		/// <summary>
		/// Hero is 0, so an unset HeroType reads as a normal hero; Skill is 4 and PrimeTypeSkill is
		/// 5.
		/// </summary>
		Hero = 0,
		Material,
		Exp,
		Special,
		Skill,
		PrimeTypeSkill, // 不可学习的主属性技能
		/// <summary>
		/// Other names: a normal (playable) hero is Hero, and Flesh is the hero material.
		/// </summary>
		Normal = Hero,
		NormalHero = Hero,
		TYPE_NORMAL = Hero,
		PLAYABLE = Hero,
		Flesh = Material
	}
}
