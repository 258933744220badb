/*
 * Two unlock sources: GAMERLEVEL is 0 and VIPLEVEL is 1.
 */
namespace COTK.Utils.Unlocker
{
	public enum UnlockType
	{
		GAMERLEVEL,
		VIPLEVEL
	}
}
