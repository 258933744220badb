/*
 * Three grid states, with ADDED fixed at zero and the rest following it.
 */
namespace model.hero
{
	public enum GridStatus
	{
		ADDED = 0,
		EMPTY,
		NULL
	}
}
