using COTK.Models;

namespace model.skill
{
	/// <summary>
	/// filterCenter defaults to null, so callers may omit it.
	/// </summary>
	public interface ISkillFactory
	{
		/// <summary>
		/// 根据召唤兽的技能配置信息创建技能
		/// </summary>
		/// <returns>The skill.</returns>
		/// <param name="skillID">Skill I.</param>
		/// <param name="level">Level.</param>
		Skill createSkill(HeroUnitModel hero, int skillID, int level, HeroUnitModel filterCenter = null);	
	}
}
