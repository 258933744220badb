namespace DrasaNia.Framework
{
	/// <summary>
	/// 性别的枚举
	/// Male = 1
	/// Female = 2
	/// Unknown = 0
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Unknown is 0, so an unset gender reads as Unknown rather than Male.
		/// </summary>
		Unknown = 0,
		Male = 1,
		Female = 2
	}
}
