/*
 * Marks an object that carries a settable integer category ID.
 */
namespace CYMEZO.Game
{
	public interface ICategoryItem
	{
		int CategoryID
		{ get; set; }
	}
}
