/*
 * Four gacha display kinds, from SINGLE at 0 to GACHA at 3.
 */
namespace COTK.Views
{
	public enum GachaShowType
	{
		SINGLE,
		TEN,
		EVOLVE,
		GACHA
	}
}
