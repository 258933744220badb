/*
 * PHYSICAL, NORMAL and Physic share 0; MAGIC is 1, DIRECT 2 and CURE 3.
 */
namespace OBRONEX.BattleModel
{
	public enum DamageType
	{
		PHYSICAL,
		MAGIC,
		DIRECT,
		CURE,
		NORMAL = PHYSICAL,
		Physic = PHYSICAL
	}
}
