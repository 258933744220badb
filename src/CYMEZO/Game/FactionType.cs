/*
 * Factions numbered 0 to 4. Wei is 1 here, while WEI is 0 in CountrySide.
 */
namespace CYMEZO.Game
{
	/// <summary>
	/// 阵营
	/// </summary>
	public enum FactionType
	{
		Qun							= 0,

		Wei							= 1,
		Shu							= 2,
		Wu							= 3,

        Han                         = 4
	}
}
