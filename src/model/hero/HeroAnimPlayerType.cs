/*
 * Three hero animation playback modes, numbered from zero in declared order.
 */
namespace model.hero
{
	public enum HeroAnimPlayerType
	{
		Once = 0,
		PlayAndStop,
		Loop
	}
}
