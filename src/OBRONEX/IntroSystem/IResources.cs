namespace OBRONEX.IntroSystem
{
	//数据提供接口，引导过程中需要提供数据的，可以使用该接口。提供相应的规范
	public interface IConditionResource
	{
		/// <summary>
		/// Determines whether this instance is targeted by the specified input.
		/// </summary>
		/// <returns><c>true</c> if this instance is targeted the specified input; otherwise, <c>false</c>.</returns>
		/// <param name="infoTypeDef">Info type.</param>
		/// <param name="input">Input.</param>
		bool IsTargeted(InfoType infoTypeDef, string input);
	}

	//获取引导条件接口，对于需要针对引导条件做出资源判定的，可以实现该接口
	public interface IConditionQuery
	{
	}
}
