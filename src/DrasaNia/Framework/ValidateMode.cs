using System;

namespace DrasaNia.Framework
{
	/// <summary>
	/// Data validation errors
	/// </summary>
	public enum ValidateMode
	{
		/// <summary>
		/// Auto fix with default values
		/// </summary>
		None = 0,
		/// <summary>
		/// Break execution and throw exception
		/// </summary>
		Exception,
		/// <summary>
		/// Continue execution and write to log
		/// </summary>
		WriteLog
	}
}
