/*
 * Returns the Euclidean distance between two points using their first two coordinates.
 */
using UnityEngine;

namespace COTK.Helpers
{
	public static class DistanceUtils
	{
		public static float GetDistance(this float[] a, float[] b)
		{
			return Mathf.Sqrt ((a [0] - b [0]) * (a [0] - b [0]) + (a [1] - b [1]) * (a [1] - b [1]));
		}
	}
}
