/*
 * Wiki entry states with explicit values: Unknown 0, Grey 1, Normal 2.
 */
namespace CYMEZO.Game
{
	public enum WikiStatus
	{
		Unknown = 0,
		Grey = 1,
		Normal = 2
	}
}
