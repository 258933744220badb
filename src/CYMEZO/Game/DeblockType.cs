using System.ComponentModel;

namespace CYMEZO.Game
{
	/// <summary>
	/// 解锁的列表类型
	/// </summary>
	[DefaultValue(DeblockType.Unknown)]
	public enum DeblockType
	{
		Unknown						= 0,
		One							= 1,	// 解锁一层
		Both						= 2,	// 同时解锁两层
	}
}
