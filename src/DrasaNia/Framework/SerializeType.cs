namespace DrasaNia.Framework
{
	/// <summary>
	/// 序列化类型
	/// 决定当前源数据的内存序列化类型，与源数据的PackType配合使用
	/// </summary>
	public enum SerializeType
	{
		/// <summary>
		/// Normal is 0, so data defaults to ProtoBuf unless another type is chosen.
		/// </summary>
		Normal = 0,			//ProtoBuf序列化
		ISourceEntity,		//实现了ISourceEntity接口的定制序列化
		ISourceEntityList,	//实现了ISourceEntity接口的定制序列化List
		ISourceBytes		//实现了ISourceBytes接口的定制序列化
	}
}
