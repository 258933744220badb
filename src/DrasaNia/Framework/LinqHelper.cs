/*
 * Extension helpers that read one field of a split string array by index, typed and with a
 * fallback. GetString does the bounds check and each typed getter parses its result, so a missing
 * field and an unparsable one both yield defaultValue. Record keeps a list as a bounded history.
 */
using System;
using System.Collections.Generic;

namespace DrasaNia.Framework
{
	public static class LinqHelper
	{
		/// <summary>
		/// 取第index段的文本，越界时返回defaultValue
		/// </summary>
		public static string GetString (this string[] array, int index, string defaultValue = null)
		{
			if (array == null || index < 0 || index >= array.Length) {
				return defaultValue;
			}
			return array [index];
		}

		/// <summary>
		/// 取第index段的整数，越界或不是数字时返回defaultValue
		/// </summary>
		public static int GetInt (this string[] array, int index, int defaultValue = 0)
		{
			int value;
			// A field out of range comes back null, and TryParse fails on null; e.g. {"5","x"}
			// gives 5 at index 0, and 0 at index 1 or 2.
			if (!int.TryParse (GetString (array, index), out value)) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// 取第index段的小数（按当前区域的数字格式），越界或不是数字时返回defaultValue
		/// </summary>
		public static double GetDouble (this string[] array, int index, double defaultValue = 0)
		{
			double value;
			if (!double.TryParse (GetString (array, index), out value)) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// 取第index段的单精度小数（按当前区域的数字格式），越界或不是数字时返回defaultValue
		/// </summary>
		public static float GetFloat (this string[] array, int index, float defaultValue = 0)
		{
			float value;
			if (!float.TryParse (GetString (array, index), out value)) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// 取第index段的布尔值（"True"/"False"），越界或不是布尔值时返回defaultValue
		/// </summary>
		public static bool GetBool (this string[] array, int index, bool defaultValue = false)
		{
			bool value;
			if (!bool.TryParse (GetString (array, index), out value)) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// 记录：添加到末尾，超过maxNumber条时去掉最早的
		/// </summary>
		public static void Record<T> (this List<T> list, T item, int maxNumber)
		{
			list.Add (item);
			// A loop rather than one removal, so a list already over the limit is trimmed in one
			// call; e.g. 5 entries with maxNumber 3 hold 6 after Add and lose the three oldest. A
			// maxNumber of 0 or less leaves the list empty.
			while (list.Count > maxNumber) {
				list.RemoveAt (0);
			}
		}
	}
}
