/*
 * Empty data type that has only a parameterless constructor.
 */
namespace COTK.Utils.Unlocker
{
	public class UnlockData
	{
		public UnlockData ()
		{
		}
	}
}
