using UnityEngine;

namespace utils
{
	/// <summary>
	/// 时间随机处理工具
	/// 先放大为整数再随机，之后缩小回小数
	/// </summary>
	public class TimeRandomHelper
    {
		/// <summary>
		/// 放大比率，这样的目的就是可以支持的精度达到小数点后2位，因为使用者不知道大小需求外内设置，后期可以任意放大
		/// </summary>
		private static readonly float TIME_SIZE = 100f;


		public TimeRandomHelper ()
		{
		}

		/// <summary>
		/// 随机持续时间
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="minTime">Minimum time.</param>
		/// <param name="maxTime">Max time.</param>
		public static float RandomTime(float minTime, float maxTime)
		{
			//当范围内
			if (maxTime > minTime) 
			{
				// Scaling to hundredths before the integer Range gives two decimal places; the int
				// overload excludes the maximum, so 1.0-2.0 yields 1.00 to 1.99.
				return Random.Range ((int)(minTime * TIME_SIZE), (int)(maxTime * TIME_SIZE))/TIME_SIZE;
			}

			// Returns 0 when the range is empty or reversed, not minTime.
			return 0f;
		}
	}
}
