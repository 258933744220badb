namespace DrasaNia.Framework
{
	/// <summary>
	/// HTTP请求类型
	/// </summary>
	public enum MethodType
	{
		/// <summary>
		/// NONE is 0, so GET is 1 here but 0 in RequestMode; the two do not cast into each other.
		/// </summary>
		NONE = 0,
		GET,
		POST
	}
}
