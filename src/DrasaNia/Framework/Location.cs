/*
 * A mutable pair of integer X and Y coordinates implementing ILocation.
 */
namespace DrasaNia.Framework
{
	public class Location : ILocation
	{
		public Location ()
		{
		}

		public Location (int x, int y)
		{
			this.X = x;
			this.Y = y;
		}

		public int X {
			get;
			set;
		}

		public int Y {
			get;
			set;
		}
	}
}
