using System;
namespace DrasaNia.Framework
{
	public static class EnumerationHelper
	{
		/// <summary>
		/// 检测类型中是否包含了某个值，如果有返回True，否则，返回False
		/// </summary>
		/// <typeparam name="T">类型</typeparam>
		/// <param name="type">已知类型</param>
		/// <param name="value">要测试的值</param>
		/// <returns>存在返回true，否则返回false</returns>
		public static bool Has<T> (this Enum type, T value)
		{
			// True if any bit of value is set in type, so a value of 0 is always false.
			return ((Convert.ToInt32 (type) & Convert.ToInt32 (value)) != 0);
		}
		/// <summary> 
		/// 在一个类型中添加某个值，并返回添加以后的新值,如果已经有这个值了，则不进行添加。
		/// </summary>       
		/// <typeparam name="T">类型</typeparam>
		/// <param name="type">在此类型上进行操作</param>
		/// <param name="value">要添加到类型中的值</param>
		/// <returns>添加以后的新值</returns>
		public static T Add<T> (this Enum type, T value)
		{
			// T must be int or an int-backed enum, or the unboxing cast throws.
			return (T)(object)(Convert.ToInt32 (type) | Convert.ToInt32 (value));
		}
		/// <summary> 
		/// 在一个类型中移除某个值，并返回移除以后的新值,如果没有有这个值了，则不进行移除。
		/// </summary>       
		/// <typeparam name="T">类型</typeparam>
		/// <param name="type">在此类型上进行操作</param>
		/// <param name="value">要移除的值</param>
		/// <returns>移除以后的新值</returns>
		public static T Remove<T> (this Enum type, T value)
		{
			return (T)(object)(Convert.ToInt32 (type) & ~Convert.ToInt32 (value));
		}
	}
}
