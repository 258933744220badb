namespace CYMEZO.Game
{
	public enum SkillType
	{
		/// <summary>
		/// Normal is 0, so an unset skill type means an active skill.
		/// </summary>
		Normal = 0,//主动技能
		Passive,//被动技能
		Leader,//领袖技能
		AutoAttack,
		ACTIVE = Normal
	}
}
