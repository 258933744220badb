namespace DrasaNia.Framework
{
	/// <summary>
	/// 存储类型的枚举
	/// Excel			excel格式 使用GameDataRefresher的子类处理文件
	/// Mysql			Mysql数据库
	/// ProtoFile		二进制格式数据
	/// </summary>
	public enum SourceStorage
	{
		/// <summary>
		/// Unknown is 0; Excel, Mysql and ProtoFile follow as 1 to 3.
		/// </summary>
		Unknown = 0,
		Excel,
		Mysql,
		ProtoFile
	}
}
