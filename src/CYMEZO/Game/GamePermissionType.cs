/*
 * Permission types for a gamer; BanChat has the explicit value 1 and bars chat.
 */
namespace CYMEZO.Game
{
	public enum GamePermissionType
	{
		BanChat = 1,	//禁止聊天
	}
}
