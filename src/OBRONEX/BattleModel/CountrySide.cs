/*
 * Three sides: WEI is 0, SHU is 1 and WU is 2.
 */
namespace OBRONEX.BattleModel
{
	public enum CountrySide
	{
		WEI,
		SHU,
		WU
	}
}
