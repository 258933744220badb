/*
 * Exposes settable integer X and Y coordinates for a location.
 */
namespace DrasaNia.Framework
{
	public interface ILocation
	{
		int X
		{ get; set; }
		
		int Y
		{ get; set; }
	}
}
