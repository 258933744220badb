/*
 * Battle unit kinds numbered 0 to 2, with MOVABLE_UNIT as the default.
 */
namespace COTK.Models.Enumerations
{
	public enum BattleUnitType
	{
		MOVABLE_UNIT,
		STATIC_UNIT,
		BOSS
	}
}
