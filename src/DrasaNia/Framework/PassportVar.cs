/*
 * Passport variables, numbered from IPAddress at 0 to PlatformToken at 4.
 */
namespace DrasaNia.Framework
{
	/// <summary>
	/// Passport变量。
	/// </summary>
	public enum PassportVar
	{
		IPAddress = 0,
		Nickname,
		QQUserData,
		Platform,
		PlatformToken
	}
}
