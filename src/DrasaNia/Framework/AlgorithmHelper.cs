/*
 * Sorts the given string array in place, ascending by ordinal comparison, and returns that same
 * array.
 */
using System.Security.Cryptography;

namespace DrasaNia.Framework
{
	public static class AlgorithmHelper
	{
		/// <summary>
		/// 字符串排序(ASC)
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public static string[] BubbleSortASC (string[] r)
		{
			for (int j = 0; j < r.Length; j++) {
				bool flag = false;
				for (int k = r.Length - 2; k >= j; k--) {
					if (string.CompareOrdinal (r [k + 1], r [k]) < 0) {
						string str = r [k + 1];
						r [k + 1] = r [k];
						r [k] = str;
						flag = true;
					}
				}
				// A pass with no swaps means the array is already sorted, so the sort stops early.
				if (!flag) {
					return r;
				}
			}
			return r;
		}
	}
}
