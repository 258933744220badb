/*
 * Shop display modes, with Always at 0 followed by Server and GamerRandom.
 */
namespace CYMEZO.Game
{
	public enum ShopDisplayType
	{
		Always = 0,
		Server,
		GamerRandom
	}
}
