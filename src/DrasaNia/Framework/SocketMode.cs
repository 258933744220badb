namespace DrasaNia.Framework
{
	/// <summary>
	/// 网络模式
	/// Socket	Tcp模式
	/// HTTP	http短连接模式
	/// </summary>
	public enum SocketMode
	{
		/// <summary>
		/// Socket is pinned at 1, so no member is 0; HTTP is 2.
		/// </summary>
		Socket = 1, //使用客户端和服务器端之间的Socket连接
		HTTP		//使用http请求/响应获取数据
	}
}
