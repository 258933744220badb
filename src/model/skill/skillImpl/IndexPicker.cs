/*
 * Picks an array of indexes from a length and a count.
 */
namespace model.skill.skillImpl
{
	public interface IndexPicker
	{
		int[] pickupIndexes (int len, int count);
	}
}
