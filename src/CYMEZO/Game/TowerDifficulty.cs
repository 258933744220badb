/*
 * Tower difficulty levels, with Unknown at 0 and Easy through Hard at 1 to 3.
 */
namespace CYMEZO.Game
{
	public enum TowerDifficulty
	{
		Unknown = 0,
		Easy,
		Normal,
		Hard
	}
}
