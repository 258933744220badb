namespace DrasaNia.Framework
{
	/// <summary>
	/// 优先级的集中情况
	/// </summary>
	public enum PriorityType
	{
		/// <summary>
		/// Immediately is 0, so an unset priority runs at once.
		/// </summary>
		Immediately = 0,///<summary>立刻执行，自此开始不会释放物理内存</summary>
		Prior,///<summary>优先执行，但不影响Immediately</summary>
		Later ///<summary>等待执行，需要达到容量上限或超时才主动执行，释放物理内容</summary>
	}
}
