/*
 * Exposes a settable integer chance value used for random selection.
 */
namespace DrasaNia.Framework
{
	public interface IRandom
	{
		int Chance
		{ get; set; }
	}
}
