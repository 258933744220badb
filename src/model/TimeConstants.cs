/*
 * Holds timing constants; initDatas sets the engine's target frame rate to 30.
 */
using UnityEngine;

namespace model
{
	public class TimeConstants
	{

		public const int ATKINTERV_RATE = 3;

		/// <summary>
		/// About 1/30 second, one frame at that rate.
		/// </summary>
		public const float TIME_INTERVAL = 0.0333333351f;

		public const int SWITCH_INTERVAL = 6;

		public const float FIXED_TIMEINTERV = 0.0333333351f;

		public TimeConstants()
		{
		}

		public static void initDatas()
		{
			Application.targetFrameRate = 30;
		}
	}
}
