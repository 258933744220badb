/*
 * Paired conversions between float-array positions and Unity Vector3 values.
 */
using UnityEngine;
namespace pathfinder
{
	public delegate Vector3 Point2Vector (float[] pos);
	public delegate float[] Vector2Point(Vector3 pos);
}
