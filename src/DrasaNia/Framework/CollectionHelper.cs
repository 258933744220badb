/*
 * Extension helpers for lists and dictionaries that return a default instead of throwing on a null
 * collection, an out-of-range index or a missing key, plus replace-or-add updates. GetGuid builds
 * on the index Get, and the two-argument dictionary Get passes default(TValue) to the
 * three-argument one.
 */
using System;
using System.Collections.Generic;

namespace DrasaNia.Framework
{
	public static class CollectionHelper
	{
		/// <summary>
		/// One generator shared by every Random call, created once with the class, so successive
		/// picks come from one sequence.
		/// </summary>
		static readonly System.Random random = new System.Random ();

		/// <summary>
		/// 随机取一个元素，列表为空时返回默认值
		/// </summary>
		public static T Random<T> (this IList<T> list)
		{
			if (list == null || list.Count == 0) {
				return default(T);
			}
			// Next(Count) returns 0 to Count - 1, e.g. 0, 1 or 2 for three items, so every index
			// can be chosen.
			return list [random.Next (list.Count)];
		}

		/// <summary>
		/// 按索引取值，列表为空或索引越界时返回默认值
		/// </summary>
		public static T Get<T> (this IList<T> list, int index)
		{
			if (list == null || index < 0 || index >= list.Count) {
				return default(T);
			}
			return list [index];
		}

		/// <summary>
		/// 按键取值，没有这个键时返回默认值
		/// </summary>
		public static TValue Get<TKey, TValue> (this Dictionary<TKey, TValue> table, TKey key)
		{
			return Get<TKey, TValue> (table, key, default(TValue));
		}

		/// <summary>
		/// 按键取值，没有这个键时返回defaultValue
		/// </summary>
		public static TValue Get<TKey, TValue> (this Dictionary<TKey, TValue> table, TKey key, TValue defaultValue)
		{
			TValue value;
			// A null key returns defaultValue here instead of reaching TryGetValue, which throws
			// on a null key.
			if (table == null || key == null || !table.TryGetValue (key, out value)) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// 按索引取出Guid，越界或不是Guid时返回Guid.Empty
		/// </summary>
		public static Guid GetGuid (this IList<string> list, int index)
		{
			Guid guid;
			// An out-of-range index gives null from Get, which TryParse rejects, so both that case
			// and non-Guid text end in Guid.Empty.
			if (!Guid.TryParse (Get (list, index), out guid)) {
				return Guid.Empty;
			}
			return guid;
		}

		/// <summary>
		/// 是否有满足条件的元素
		/// </summary>
		public static bool Has<T> (this List<T> list, Predicate<T> match)
		{
			return list != null && list.Exists (match);
		}

		/// <summary>
		/// 合并：有满足条件的元素时替换它，否则添加到末尾
		/// </summary>
		public static void Merge<T> (this List<T> list, T item, Predicate<T> match)
		{
			// Only the first match is replaced; with no match FindIndex gives -1 and the item goes
			// to the end.
			int index = list.FindIndex (match);
			if (index >= 0) {
				list [index] = item;
			} else {
				list.Add (item);
			}
		}

		/// <summary>
		/// 更新：有这个键时替换它的值，否则添加
		/// </summary>
		public static void Renew<TKey, TValue> (this Dictionary<TKey, TValue> table, TKey key, TValue value)
		{
			// The indexer adds a missing key and overwrites an existing one, so no ContainsKey
			// check is needed.
			table [key] = value;
		}
	}
}
