/*
 * Integer helpers: clamping and range tests with inclusive bounds, division rounded down or up
 * through double, and a random level drawn from one of two ranges around an average.
 */
using System;

namespace DrasaNia.Framework
{
	public static class MathHelper
	{
		/// <summary>
		/// 限制在min和max之间（包含两端）
		/// </summary>
		public static int GetBetween (this int value, int min, int max)
		{
			if (value < min) {
				return min;
			}
			if (value > max) {
				return max;
			}
			return value;
		}

		/// <summary>
		/// 是否在min和max之间（包含两端）
		/// </summary>
		public static bool Between (this int value, int min, int max)
		{
			return value >= min && value <= max;
		}

		/// <summary>
		/// 除法，向下取整，例如7除以5得1
		/// </summary>
		public static int DivideLess (this int value, double divisor)
		{
			// Floor rounds toward negative infinity, so -7 by 5 gives -2, not the -1 of integer
			// division.
			return Convert.ToInt32 (Math.Floor (value / divisor));
		}

		/// <summary>
		/// 除法，向上取整，例如25除以10得3
		/// </summary>
		public static int DivideMore (this int value, double divisor)
		{
			return Convert.ToInt32 (Math.Ceiling (value / divisor));
		}

		/// <summary>
		/// 转成整数，四舍六入五成双，同Convert.ToInt32
		/// </summary>
		public static int ToInt (this double value)
		{
			return Convert.ToInt32 (value);
		}

		/// <summary>
		/// 随机等级：一半机会落在min到average之间，一半落在average到max之间
		/// </summary>
		public static int GetRandomLevel (int max, int average, int min, Random ran = null)
		{
			if (ran == null) {
				ran = new Random ();
			}
			// A coin flip picks the lower or upper range; Min and Max put each pair in order, and
			// Next excludes its upper bound, hence the +1, e.g. min 1 and average 5 give 1 to 5.
			if (ran.Next (2) == 0) {
				return ran.Next (Math.Min (min, average), Math.Max (min, average) + 1);
			}
			return ran.Next (Math.Min (average, max), Math.Max (average, max) + 1);
		}
	}
}
