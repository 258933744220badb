namespace DrasaNia.Framework
{
	/// <summary>
	/// 随机算法的类型
	/// </summary>
	public enum RandomType
	{
		/// <summary>
		/// None is 0, so no random algorithm applies by default.
		/// </summary>
		None = 0,
		RandomDay
	}
}
