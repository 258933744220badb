using System;

namespace DrasaNia.Framework
{
	/// <summary>
	///Source status.源数据状态
	/// </summary>
	public enum SourceStatus
	{
		/// <summary>
		/// Pending is implicitly 0, so an unset status means test data, not Release.
		/// </summary>
		Pending,//测试状态中
		Release,//释放，代表正常数据
		Obsolete//作废，代表此数据不能使用。
	}
}
