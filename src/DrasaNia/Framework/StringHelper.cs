/*
 * String parsing helpers built on SplitTrim: ToDictionary splits twice, first into items and then
 * each item into key and value, and GetListInt maps every piece through ToInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrasaNia.Framework
{
	public static class StringHelper
	{
		/// <summary>
		/// 按分隔符拆分，每段去掉首尾空白；空段保留，以免后面各段错位；data为空时返回空数组
		/// </summary>
		public static string[] SplitTrim (this string data, string splitor)
		{
			if (string.IsNullOrEmpty (data)) {
				return new string[0];
			}
			return data.Split (new string[] { splitor }, StringSplitOptions.None)
				.Select (s => s.Trim ())
				.ToArray ();
		}

		/// <summary>
		/// 转成整数，不是数字时返回0
		/// </summary>
		public static int ToInt (this string data)
		{
			int value;
			// The text is trimmed first, so " 12 " gives 12; null, or text such as "1a", gives 0.
			if (data == null || !int.TryParse (data.Trim (), out value)) {
				return 0;
			}
			return value;
		}

		/// <summary>
		/// 拆成字典，例如"a:1,b:2"按","和":"得到{a:1, b:2}；重复的键以后面的为准
		/// </summary>
		public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue> (this string data, string splitor, string pairSplitor)
		{
			Dictionary<TKey, TValue> table = new Dictionary<TKey, TValue> ();
			foreach (string item in SplitTrim (data, splitor)) {
				string[] pair = SplitTrim (item, pairSplitor);
				// Only the first two pieces are read, so "a:1:x" yields key a with value 1.
				TKey key = (TKey)Convert.ChangeType (pair [0], typeof(TKey));
				TValue value = (TValue)Convert.ChangeType (pair [1], typeof(TValue));
				table [key] = value;
			}
			return table;
		}

		/// <summary>
		/// 按分隔符拆成整数列表，例如"3,7"得到[3, 7]
		/// </summary>
		public static List<int> GetListInt (this string data, string splitor)
		{
			// Empty pieces become 0, e.g. "3,,7" gives [3, 0, 7].
			return SplitTrim (data, splitor).Select (s => s.ToInt ()).ToList ();
		}
	}
}
