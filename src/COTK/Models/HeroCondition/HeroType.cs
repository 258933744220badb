/*
 * Hero properties numbered 1 to 6; the default value 0 names no member.
 */
namespace COTK.Models.HeroCondition
{
	public enum HeroType
	{
		GENDER = 1,
		COUNTRY = 2,
		STAR = 3,
		RANK = 4,
		ATTRIBUTE = 5,
		LEVEL = 6,
	}
}
