namespace DrasaNia.Framework
{
	/// <summary>
	/// 设定http请求类型
	/// </summary>
	public enum RequestMode
	{
		/// <summary>
		/// GET is 0 here but 1 in MethodType; values must not be cast between them.
		/// </summary>
		GET = 0,///<summary>get请求</summary>
		POST//<summary>post请求</summary>
	}
}
