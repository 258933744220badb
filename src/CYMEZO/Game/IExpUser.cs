/*
 * Exposes settable level and experience plus a read-only maximum level.
 */
namespace CYMEZO.Game
{
	public interface IExpUser
	{
		int Level
		{ get; set; }
		
		int Exp
		{ get; set; }
		
		int MaxLevel
		{ get; }
	}
}
