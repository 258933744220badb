/*
 * Declares a level-based unlock check and a builder for text from a required level and a name.
 */
namespace COTK.Utils.Unlocker
{
	public interface IUnlocker
	{
		bool IsUnlocked(int level);

		string UnlockInfo(int requiredLevel, string name);
	}
}
